/*
 * A sound settings popup that scales in and out and toggles GameManager.key_sound between 0 and 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class SystemSetting : MonoBehaviour {
	public Transform board;
	public Image btnSound;
	public Sprite[] spriteBtnSound;
	public GameObject[] ImgOnOFFSound;
	
	/// <summary>
	/// SetUpdate(true) makes the tweens ignore timeScale, so the popup still opens and closes while
	/// the game is paused.
	/// </summary>
	void Start () {
		board.localScale = new Vector3(0.1f,0.1f,0.1f);
		board.DOScale(1f,0.25f).SetEase(Ease.OutBack).SetUpdate(true);
		SetBtnSound();
	}
	/// <summary>
	/// Shows only ImgOnOFFSound[key_sound] and gives the button spriteBtnSound[key_sound]. A key
	/// outside the arrays leaves every image hidden and the sprite unchanged.
	/// </summary>
	void SetBtnSound() {
		for(int i =0; i < ImgOnOFFSound.Length; i++) {
			if(i == GameManager.key_sound) {
				ImgOnOFFSound[i].SetActive(true);
				btnSound.sprite = spriteBtnSound[i];
				btnSound.SetNativeSize();
			}else {
				ImgOnOFFSound[i].SetActive(false);
			}
		}
	}
	public void OnclickSound() {
		AudioController.Instance.SoundBtnAll();
		if (GameManager.key_sound == 0) {
			GameManager.key_sound = 1;
		}else {
			GameManager.key_sound = 0;
		}
		SetBtnSound();
	}
	public void OnclickClose() {
		AudioController.Instance.SoundBtnAll();
		// The close tween also ignores timeScale, so it works while the game is paused.
		board.DOScale(0.1f,0.25f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(DestroyObject);
	}
	void DestroyObject() {
		Destroy(this.gameObject);
	}
}
