/*
 * Keeps one Res object across scene loads, exposing its MasterDataManager as Res.Master.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Res : SingletonMonoBehaviour<Res>
{
    private static bool created = false;

    public static MasterDataManager Master
    {
        get { return Instance.master; }
    }

    public MasterDataManager master;
    void Start()
    {
        //シーン遷移してもこのオブジェクトを削除しない
        if (created)
        {
            // Only the first copy survives; later copies destroy themselves.
            Destroy(this.gameObject);
            return;
        }
        created = true;
        DontDestroyOnLoad(this);
    }
}
