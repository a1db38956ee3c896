/*
 * Holds a Spine skin field and a repack flag, with no methods.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
public class SetSkin : MonoBehaviour
{
    private Skin customSkin;
    public bool repack = true;

}
