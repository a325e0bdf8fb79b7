/*
 * Shows on its Image the sprite ControllerManager returns for buttonType, refreshed on every
 * enable; UpdateIcon can also be called directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
// ータキー情報を、Iconに反映するクラス
[RequireComponent(typeof(Image))]
public class InputIcon : MonoBehaviour
{
    [SerializeField]
    B_KEY buttonType;

    Image _iconImage;
    /// <summary>
    /// Fetches the Image lazily so UpdateIcon works whenever it is first called.
    /// </summary>
    Image iconImage
    {
        get
        {
            if (_iconImage == null)
            {
                _iconImage = GetComponent<Image>();
            }
            return _iconImage;
        }
    }

    private void OnEnable()
    {
        UpdateIcon();
    }

    public void UpdateIcon()
    {
        iconImage.sprite = ControllerManager.CM.GetButtonSprite(buttonType);
    }
}
