using UnityEngine;
using DG.Tweening;

/// <summary>
/// Rocks the red notification dot back and forth between its starting angle and -30 degrees on Z,
/// forever.
/// </summary>
public class PointRed : MonoBehaviour
{
    Transform _trans;
    void Awake()
    {
        _trans = transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        _trans.DORotate(new Vector3(0, 0, -30), 0.5f).SetEase(Ease.Linear).
        SetLoops(-1, LoopType.Yoyo);
    }


}
