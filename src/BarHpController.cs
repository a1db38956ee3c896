/*
 * Shows a health value as the fill fraction of an image, measured against a stored maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarHpController : MonoBehaviour
{
	public float HpMax;

	public Image clipHP;

	public void SetHpMax(float _hpMax)
	{
		HpMax = _hpMax;
		SetClipHp(_hpMax);
	}

	public void SetClipHp(float currentHP)
	{
		clipHP.fillAmount = currentHP / HpMax;
	}
}
