/*
 * In debug builds only, reads controller buttons each frame to toggle the shared skip flag on
 * NonDestoryManager and to step Unity's global time scale up or down, never below 1.
 */
using UnityEngine;

public class GameSpeedManager : MonoBehaviour
{
	// Start is called before the first frame update
	private void Start()
	{
	}
	float MAX_TIME_SCALE = 5f;

	// Update is called once per frame
	private void Update()
	{
		if (Debug.isDebugBuild)
		{
			if (ControllerManager.CM.GetButtonUp(B_KEY.R))
			{
				NonDestoryManager.Instance.IsSkip = true;
			}
			if (ControllerManager.CM.GetButtonUp(B_KEY.L))
			{
				NonDestoryManager.Instance.IsSkip = false;
			}
			// The cap is checked before adding, so from 5.0 the scale still steps once more, to
			// about 5.1.
			if ((ControllerManager.CM.GetButton(B_KEY.ZR)) && Time.timeScale <= MAX_TIME_SCALE)
			{
				Time.timeScale += 0.1f;
				Debug.Log("ゲームスピード加速" + Time.timeScale);
			}
			if ((ControllerManager.CM.GetButton(B_KEY.ZL)) && 1 < Time.timeScale)
			{
				Time.timeScale -= 0.1f;
				if (Time.timeScale < 1) 
				{
					Time.timeScale = 1f;
				}
				Debug.Log("ゲームスピード減速" + Time.timeScale);
			}
		}

	}
}
