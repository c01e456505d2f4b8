/*
 * Keeps one root object per scene type and switches between them by deactivating the current root
 * and activating the requested one.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSceneManager : MonoBehaviour {
	public GameObject m_MainMenuObj;
	public GameObject m_ClassicModeObj;
	public GameObject m_FreeModeObj;
	public GameObject m_TimeModeObj;

	private GameObject m_CurrentScenePrefab;
	private Dictionary<SceneType,GameObject> m_SceneObjByType = new Dictionary<SceneType, GameObject>();
	public SceneType m_CurrentScene;

	void Awake(){
		m_SceneObjByType[SceneType.MainMenu] = m_MainMenuObj;
		m_SceneObjByType[SceneType.ClassicModel] = m_ClassicModeObj;
		m_SceneObjByType[SceneType.FreeModel] = m_FreeModeObj;
		m_SceneObjByType[SceneType.TimeModel] = m_TimeModeObj;
	}
	
	public void ChangeScene(SceneType scene){
		// Null has no entry in the map, so it is skipped here. Passing Null or any other unmapped
		// type to ChangeScene throws from the indexer.
		if(m_CurrentScene != SceneType.Null){
			m_SceneObjByType[m_CurrentScene].SetActive(false);
		}
		// Changing to the current scene deactivates and then reactivates the same root.
		m_CurrentScene = scene;
		m_SceneObjByType[scene].SetActive(true);
	}
}
