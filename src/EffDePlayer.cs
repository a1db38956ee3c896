/*
 * Moves this object to the position of _transplayer every frame.
 */
using UnityEngine;

public class EffDePlayer : MonoBehaviour
{
    Transform _trans;
    public Transform _transplayer;
    
    void Awake()
    {
        _trans = transform;
    }

    void Update()
    {
        _trans.position = _transplayer.position;
    }
}
