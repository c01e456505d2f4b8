/*
 * Pops a tip up, holds it, shrinks it away, and then invokes the callback.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class csComb : MonoBehaviour {

	public TipsType m_Type;
	public TextMesh m_CombNumText;
	public float m_ScaleSize = 0.1f;

	public void Show(int comb,System.Action callback){
		if(m_Type == TipsType.Combo){
			m_CombNumText.text = "+" + comb.ToString();
		}

		StartCoroutine(ShowAnim(callback));
	}

	IEnumerator ShowAnim(System.Action callback) {
		this.transform.DOScale(m_ScaleSize,0.15f);
		// This wait includes the 0.15 s scale-in, so the tip stays at full size for about one
		// second. The callback fires about 1.45 s after Show.
		yield return new WaitForSeconds (1.15f);
		this.transform.DOScale(0f,0.15f);
		yield return new WaitForSeconds (0.15f);
		if(callback != null){
			callback();
		}
	}
}
