/*
 * Debug screen with public handlers: one dumps sample master-data rows into debugText, one logs
 * the name of a clicked object, and one loads the scene named Start. At Start the text is cleared
 * and initialButton gets EventSystem focus so a controller can reach the buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text;
using UnityEngine.SceneManagement;

public class TestData : MonoBehaviour
{
    public Text debugText;
    public GameObject initialButton;

    // Use this for initialization
    void Start()
    {
        debugText.text = "";
        EventSystem.current.SetSelectedGameObject(initialButton);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ondelhoge()
    {
        delhoge(5);
    }

    public void delhoge(int lastGameSection)
    {
    }


    public void onClickButton(GameObject obj)
    {

        Debug.Log("click:" + obj.name);
    }

    public void onLoadMaster()
    {
        debugText.text = "";
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("---------EventFlow--------");
        // Prints the id, eventId and mainText of the eventFlow entry Find returns for 91.
        EventFlow ef = Res.Master.eventFlow.Find(91);
        sb.Append(ef.id).Append(" ").Append(ef.eventId).Append(" ").Append(ef.mainText).AppendLine();

        sb.AppendLine("---------MapMoveEvent--------");
        foreach (MapMoveEvent me in Res.Master.mapMoveEvent.rows)
        {
            sb.Append(me.entranceId).Append(" ").Append(me.posX).Append(" ").Append(me.posY).Append(" ").Append(me.mapId).AppendLine();
            // The break limits each table to its first row; an empty table prints only its header
            // line.
            break;
        }

        sb.AppendLine("---------MapObjFlow--------");
        foreach (MapObjFlow mo in Res.Master.mapObjFlow.rows)
        {
            sb.Append(mo.id).Append(" ").Append(mo.objId).Append(" ").Append(mo.gameSection).AppendLine();
            break;
        }

        sb.AppendLine("---------ObjName--------");
        foreach (ObjName n in Res.Master.objNameTable.rows)
        {
            sb.Append(n.objNameId).Append(" ").Append(n.chrName).Append(" ").Append(n.fileName).AppendLine();
            break;
        }

        debugText.text = sb.ToString();
    }

    public void onStartMove()
    {
        // Loads by name, so a scene called Start must be in the build settings.
        SceneManager.LoadScene("Start");
    }
}
