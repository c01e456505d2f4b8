/*
 * Switches one menu button between a highlighted look and a normal look. The m_IsSelected guard
 * makes repeated OnSelect or DeSelect calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class csButtonDetail : MonoBehaviour {
	public Image m_SelectedImg;
	public Text m_TitleText;
	public Color m_TextSelectedColor;
	public Color m_TextNormalColor;
	private bool m_IsSelected = false;

	public void OnSelect(){
		if(!m_IsSelected){
			m_IsSelected = true;
			m_SelectedImg.enabled = true;
			m_TitleText.color = m_TextSelectedColor;
		}
	}

	public void DeSelect(){
		if(m_IsSelected){
			m_IsSelected = false;
			m_SelectedImg.enabled = false;
			m_TitleText.color = m_TextNormalColor;
		}
	}
}
