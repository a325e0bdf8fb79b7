/*
 * Sets up one DLC episode tile on Start from its DLC1 flag and episode number. A Yet item keeps a
 * tappable lock panel, and a tap on it opens the reward panel animation. A Locked item keeps its
 * panel but makes it inert. An Already item loses the panel. Episode gates remove tiles whose
 * required earlier episodes are not Already.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DLCItem : MonoBehaviour
{
    public enum eDLCType
    {
        Plan1,
        Plan2,
        Plan3,
    }

    public enum eAnimStatus
    {
        Running,
        Open,
    }

    public int EpisodeNo = 0;
    public bool Invisible = false;
    public eDLCType DLCType = eDLCType.Plan1;
    public eAnimStatus AnimStatus = eAnimStatus.Open;

    public GameObject LockPanel = null;
    public GameObject[] ShouldDestroiedObj = null;
    public bool MustCharge = true;
    public bool isStartEnd = false;

    void Start()
    {
        InitialDlc();
        // This is set even when InitialDlc destroyed the object, because Destroy takes effect only
        // after the current frame.
        isStartEnd = true;
    }

    private void InitialDlc()
    {
        // Yet state: the tile stays with an active lock panel, unless a gate below removes it.
        if (DataManager.sv.readDataOnDLC.DLC1[EpisodeNo] == (int)DLCOpenFlag.Yet)
        {
            // For example, episode 15 needs DLC1[5] to be Already, and episode 18 needs DLC1[9].
            if (EpisodeNo == 14 || EpisodeNo == 15 || EpisodeNo == 16 || EpisodeNo == 17)
            {
                if (DataManager.sv.readDataOnDLC.DLC1[EpisodeNo - 10] != (int)DLCOpenFlag.Already)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else if (EpisodeNo == 18)
            {
                if (DataManager.sv.readDataOnDLC.DLC1[9] != (int)DLCOpenFlag.Already)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else
            {
                // Other episodes marked Invisible stay hidden while in the Yet state.
                if (Invisible == true)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            // The listed objects are removed in the Yet and Locked states but kept once the
            // episode is Already.
            if (ShouldDestroiedObj.Length != 0)
            {
                foreach (var obj in ShouldDestroiedObj)
                {
                    Destroy(obj);
                }
            }
            LockPanel.GetComponent<Button>().onClick.AddListener(() =>
            {
                TapThisPanel();
            });
        }
        else if (DataManager.sv.readDataOnDLC.DLC1[EpisodeNo] == (int)DLCOpenFlag.Locked)
        {
            // Locked: episodes 14 to 17 need episode number minus 10 (4 to 7) to be Already, and 18
            // needs episode 9.
            if (EpisodeNo == 14 || EpisodeNo == 15 || EpisodeNo == 16 || EpisodeNo == 17)
            {
                if (DataManager.sv.readDataOnDLC.DLC1[EpisodeNo - 10] != (int)DLCOpenFlag.Already)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else if (EpisodeNo == 18)
            {
                if (DataManager.sv.readDataOnDLC.DLC1[9] != (int)DLCOpenFlag.Already)
                {
                    Destroy(gameObject);
                    return;
                }
            }
            else
            {
                // Under Plan1, only episode 1 survives the Locked state. Episodes 29 and 30 are
                // reached only with another plan type.
                if (DLCType == eDLCType.Plan1 && EpisodeNo != 1)
                {
                    Destroy(gameObject);
                    return;
                }
                else if (EpisodeNo == 29)
                {
                    // Episode 29 stays only when episodes 1 through 28 are all Already.
                    for (int i = 1; i < 29; i++)
                    {
                        if (DataManager.sv.readDataOnDLC.DLC1[i] != (int)DLCOpenFlag.Already)
                        {
                            Destroy(gameObject);
                            return;
                        }
                    }
                }
                else if (EpisodeNo == 30)
                {
                    // Episode 30 drops its whole lock panel and skips the steps below.
                    Destroy(LockPanel);
                    return;
                }
            }


            if (ShouldDestroiedObj.Length != 0)
            {
                foreach (var obj in ShouldDestroiedObj)
                {
                    Destroy(obj);
                }
            }
            // The panel stays in place but loses its Image child and lets clicks pass through. No
            // tap listener is added in this state.
            Destroy(LockPanel.transform.Find("Image").gameObject);
            LockPanel.GetComponent<Image>().raycastTarget = false;
            LockPanel.GetComponent<Button>().enabled = false;
        }
        else if (DataManager.sv.readDataOnDLC.DLC1[EpisodeNo] == (int)DLCOpenFlag.Already)
        {
            Destroy(LockPanel);
        }
    }

    public void TapThisPanel()
    {
        // Taps during the 0.3 s Running window are dropped.
        if (AnimStatus == eAnimStatus.Running)
        {
            return;
        }
        StartCoroutine(TapThisPanelCoroutine());
        SingletonMonoBehaviour<SoundManager>.Instance.ButtonSE(1);
        SingletonMonoBehaviour<StartManager>.Instance.MainUI.GetComponent<Animator>().SetBool("OpenRewardPanel", true);
    }
    public IEnumerator TapThisPanelCoroutine()
    {
        AnimStatus = eAnimStatus.Running;

        yield return new WaitForSeconds(0.3f);

        AnimStatus = eAnimStatus.Open;
    }
}
