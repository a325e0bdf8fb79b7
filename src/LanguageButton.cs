/*
 * A language-select button that is shown only for languages the current publishing mode allows
 * and, when clicked, saves that language and restarts through StartManager's clear-game coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageButton : MonoBehaviour
{
    public Language language;

    // Start is called before the first frame update
    void Start()
    {
        // Hidden first, so any mode the switch does not list leaves the button inactive; for
        // example EX_CH shows every language except CH.
        gameObject.SetActive(false);

        switch (NonDestoryManager.Instance.pubMode)
        {
            case PUB_MODE.ALL:
                gameObject.SetActive(true);
                break;
            case PUB_MODE.JP_EN:
                if (language == Language.JP || language == Language.EN) gameObject.SetActive(true);
                break;
            case PUB_MODE.CH:
                if (language == Language.CH) gameObject.SetActive(true);
                break;
            case PUB_MODE.EX_CH:
                if (language != Language.CH) gameObject.SetActive(true);
                break;
        }

        if (gameObject.activeSelf)
        {
            Button bt = GetComponent<Button>();

            // Runtime listeners are cleared first so exactly one ChangeLanguage listener is
            // registered.
            bt.onClick.RemoveAllListeners();
            bt.onClick.AddListener(ChangeLanguage);
        }
    }

    public void ChangeLanguage()
    {
        // Locks UI input before the restart begins; nothing here clears the lock.
        ControllerManager.CM.customInput.isMove = true;
        SoundManager.Instance.ButtonSE(1);
        DataManager.sv.readDataOnDLC.language = language;

        CurrentState.ContinueMusic = false;
        StartCoroutine(StartManager.Instance.ClearGameCoroutine());
    }

}
