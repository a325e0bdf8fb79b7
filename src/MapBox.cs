/*
 * Spawns one map image prefab at the origin, tagged "destroy", unless hide_map_image is set; map
 * id 101 picks prefab 0.
 */
using UnityEngine;

public class MapBox : SingletonMonoBehaviour<MapBox>
{
    public GameObject[] mapImagePrefab;
    public GameObject[] mapPartsImagePrefab;

    public void LoadMapImage(int i)
    {
        if (SingletonMonoBehaviour<UtilManager>.Instance.hide_map_image)
        {
            return;
        }
        var mapImageObj = Instantiate(mapImagePrefab[i - 101], Vector3.zero, Quaternion.identity);
        mapImageObj.tag = "destroy";
    }
}
