/*
 * Sets the sibling Text's font from NonDestoryManager at Start: the font for specifyLanguage when
 * isSpecify is on, otherwise whatever the parameterless GetLanguageFont returns.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FontLanguageSet : MonoBehaviour
{
    [SerializeField]
    bool isSpecify;

    [SerializeField]
    Language specifyLanguage;

    // Start is called before the first frame update
    void Start()
    {
        SetFont();
    }

    /// <summary>
    /// Can be called again later; it fetches the Text component anew on each call.
    /// </summary>
    public void SetFont()
    {
        if (isSpecify)
        {
            GetComponent<Text>().font = SingletonMonoBehaviour<NonDestoryManager>.Instance.GetLanguageFont(specifyLanguage);
        }
        else
        {
            GetComponent<Text>().font = SingletonMonoBehaviour<NonDestoryManager>.Instance.GetLanguageFont();
        }
    }
}
