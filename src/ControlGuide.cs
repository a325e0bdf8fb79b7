/*
 * Shows the one controller-guide panel whose language matches the saved language setting, falling
 * back to the English panel when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControlGuide : MonoBehaviour
{
    [SerializeField]
    List<ControllerGuidePanel> guidePanelList;
    void Start()
    {
        bool isActived = false;

        foreach (ControllerGuidePanel panel in guidePanelList)
        {
            if (DataManager.sv.readDataOnDLC.language == panel.panelLanguage)
            {
                panel.gameObject.SetActive(true);
                isActived = true;
                break;
            }
        }

        // Only the first matching panel is activated; if the list has no EN panel either, no panel
        // is activated here.
        if (!isActived)
        {
            foreach (ControllerGuidePanel panel in guidePanelList)
            {
                if(panel.panelLanguage == Language.EN)
                {
                    panel.gameObject.SetActive(true);
                    break;
                }
            }
        }
    }

}
