/*
 * Tags a guide panel with the language ControlGuide matches against.
 */
using UnityEngine;

public class ControllerGuidePanel : MonoBehaviour
{
    public Language panelLanguage;
}
