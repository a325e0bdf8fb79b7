/*
 * A single tile for the next unfinished episode among 1 to 13. It shows only while episode 1 is
 * Already and episode 13 is not. A purchase or a Locked flag removes its lock panel. A tap plays a
 * sound on a Yet episode, or otherwise starts that episode's game. AfterReward closes the reward
 * panel animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DLCItemAlpha : MonoBehaviour
{
    public enum eAnimStatus
    {
        Running,
        Open,
    }
    public eAnimStatus AnimStatus = eAnimStatus.Open;

    public GameObject LockPanel = null;
    public Text EPText;

    public int CurrentEP { get; private set; }

    void Start()
    {
        // ＤLC01に到達しているかチェック
        for (int epNo = 1; epNo <= 13; epNo++)
        {
            // CurrentEP becomes the first of episodes 1 to 13 that is not Already. For example,
            // with 1 to 4 Already, it is 5.
            if (DataManager.sv.readDataOnDLC.DLC1[epNo] != (int)DLCOpenFlag.Already)
            {
                CurrentEP = epNo;
                break;
            }
        }
        // アンロック状態なら消す
        if (DataManager.sv.readDataOnDLC.DLC1[1] != (int)DLCOpenFlag.Already || DataManager.sv.readDataOnDLC.DLC1[13] == (int)DLCOpenFlag.Already)
        {
            // Since episode 1 is Already and 13 is not whenever the tile survives, CurrentEP lies
            // between 2 and 13 here.
            Destroy(gameObject);
        }
        else
        {
            // 課金購入済みなら「FREE」
            if (DataManager.sv.readDataOnDLC.Plan1 || DataManager.sv.readDataOnDLC.PackA || DataManager.sv.readDataOnDLC.PackB)
            {
                Destroy(LockPanel);
            }

            // 広告視聴済みなら「FREE」
            if (DataManager.sv.readDataOnDLC.DLC1[CurrentEP] == (int)DLCOpenFlag.Locked)
            {
                // Each condition alone removes the lock panel.
                Destroy(LockPanel);
            }

            EPText.text = "EP" + CurrentEP.ToString();
            GetComponent<Button>().onClick.AddListener(() =>
            {
                TapThisPanel();
            });
        }
    }

    public void TapThisPanel()
    {
        if (DataManager.sv.readDataOnDLC.DLC1[CurrentEP] == (int)DLCOpenFlag.Yet)
        {
            if (AnimStatus == eAnimStatus.Running)
            {
                return;
            }
            StartCoroutine(TapThisPanelCoroutine());
            SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
            return;
        }

        // For example, EP3 gives 3*100+9900 = 10200, and EP7 gives 7*100+10000 = 10700. EP6 maps
        // to 10500, so no episode maps to 10600.
        if (CurrentEP <= 6)
        {
            SingletonMonoBehaviour<StartManager>.Instance.PushEPSSGame((CurrentEP * 100) + 9900);
        }
        else
        {
            SingletonMonoBehaviour<StartManager>.Instance.PushEPSSGame((CurrentEP * 100) + 10000);
        }
    }

    public IEnumerator TapThisPanelCoroutine()
    {
        AnimStatus = eAnimStatus.Running;

        yield return new WaitForSeconds(0.3f);

        AnimStatus = eAnimStatus.Open;
    }

    public IEnumerator MonitorAdRewardFlag()
    {
        // Waits one frame before AfterReward runs.
        yield return null;
        AfterReward();
    }

    public void AfterReward()
    {
        SingletonMonoBehaviour<StartManager>.Instance.MainUI.GetComponent<Animator>().SetBool("OpenRewardPanel", false);
        StartCoroutine(TapThisPanelCoroutine());
    }
}
