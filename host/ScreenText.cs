/*
 * Turns the current scene into plain text, one line per item. Print walks every object StandIn
 * tracks, reports only objects that are active and have something to show, then adds the player
 * and map state found through FindObjectOfType. PathOf names each object by its full hierarchy
 * path.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Prints the screen as text: the scene, the selected object, every active Text, every active
/// Image in mid-fade (alpha above 0 and below 1), the Animators' true bools and last trigger, the
/// AudioSources, the player's tile, facing and sprite, the map objects' tiles and facings, the map
/// title.
/// </summary>
public static class ScreenText
{
    public static string Print()
    {
        StringBuilder sb = new StringBuilder();
        // The header pairs the active scene with Time.frameCount.
        sb.AppendLine("== scene " + StandIn.ActiveScene + " (frame " + Time.frameCount + ")");
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
        {
            sb.AppendLine("selected: " + PathOf(EventSystem.current.currentSelectedGameObject));
        }
        foreach (GameObject go in StandIn.Objects)
        {
            // activeInHierarchy is false when the object or any ancestor is inactive, so
            // everything under a hidden panel is skipped.
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                // Newlines are written as \n so each text stays on one line of the output.
                sb.AppendLine("text " + PathOf(go) + ": " + text.text.Replace("\n", "\\n"));
            }
            Image image = go.GetComponent<Image>();
            // Only images part way through a fade are listed; alpha 0 and alpha 1 are both left
            // out.
            if (image != null && image.enabled && image.color.a > 0f && image.color.a < 1f)
            {
                sb.AppendLine("image " + PathOf(go) + " alpha " + image.color.a.ToString("0.##"));
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator != null)
            {
                List<string> on = new List<string>();
                foreach (KeyValuePair<string, bool> pair in animator.bools)
                {
                    // Only true bools are listed, with the last trigger after them in brackets, as
                    // in "anim MainUI: openLoadPanel [close]". An Animator with neither gives no
                    // line.
                    if (pair.Value) on.Add(pair.Key);
                }
                if (animator.lastTrigger != null)
                {
                    on.Add("[" + animator.lastTrigger + "]");
                }
                if (on.Count > 0)
                {
                    sb.AppendLine("anim " + PathOf(go) + ": " + string.Join(" ", on));
                }
            }
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null && (audio.clip != null || audio.lastOneShot != null))
            {
                // For example, an SEAudio source with no clip whose last one-shot was se2 prints
                // "audio SoundManager/SEAudio: - volume 1 last se2".
                sb.AppendLine("audio " + PathOf(go) + ": " + (audio.clip != null ? audio.clip.name : "-") + " volume " + audio.volume.ToString("0.##") + (audio.isPlaying ? " playing" : "") + (audio.lastOneShot != null ? " last " + audio.lastOneShot.name : ""));
            }
        }
        Player player = Object.FindObjectOfType<Player>();
        if (player != null && player.mapObject != null)
        {
            // A null PlayerSprite leaves the sprite part off the player line.
            Sprite look = player.mapObject.PlayerSprite != null ? player.mapObject.PlayerSprite.sprite : null;
            sb.AppendLine("player: tile " + player.mapObject.currentGridPosition.x + "," + player.mapObject.currentGridPosition.y + " facing " + player.mapObject.rotate + (look != null ? " sprite " + look.name : ""));
        }
        MapManager map = Object.FindObjectOfType<MapManager>();
        // Objects are listed only when the map has a layer, null entries in objDic are skipped,
        // and the map title comes after them.
        if (map != null && map.layer != null)
        {
            foreach (KeyValuePair<int, MapObject> pair in map.objDic)
            {
                if (pair.Value != null)
                {
                    sb.AppendLine("object " + pair.Key + " " + pair.Value.objName + ": tile " + pair.Value.currentGridPosition.x + "," + pair.Value.currentGridPosition.y + " facing " + pair.Value.rotate);
                }
            }
            sb.AppendLine("map: " + map.layer.MapTitle);
        }
        return sb.ToString();
    }

    public static string PathOf(GameObject go)
    {
        // Builds the path from the object up to the root. For example, Slot3 under SaveDataPanel
        // under UIOpenPanel under Canvas gives "Canvas/UIOpenPanel/SaveDataPanel/Slot3".
        string path = go.name;
        for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.gameObject.name + "/" + path;
        }
        return path;
    }
}
