using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Reads a Tiled map (.tmx text asset, CSV layer data) into Layer2D grids.
/// </summary>
public class TMXLoader
{
    private List<Layer2D> layers = new List<Layer2D>();

    /// <summary>
    /// Loads the text asset key through Addressables; every layer gets the title of map mapId in the saved language.
    /// </summary>
    public IEnumerator Load(string key, int mapId)
    {
        layers = new List<Layer2D>();
        AsyncOperationHandle<TextAsset> handle = Addressables.LoadAssetAsync<TextAsset>(key);
        yield return handle;
        XmlDocument document = new XmlDocument();
        document.LoadXml(handle.Result.text);
        Addressables.Release(handle);
        string mapTitle = NonDestoryManager.Instance.localize_text.GetParam(Res.Master.mapData.Find(mapId).localizeId).GetText(DataManager.sv.readDataOnDLC.language);

        foreach (XmlElement layerElement in document.DocumentElement.SelectNodes("layer"))
        {
            int width = int.Parse(layerElement.GetAttribute("width"), CultureInfo.InvariantCulture);
            int height = int.Parse(layerElement.GetAttribute("height"), CultureInfo.InvariantCulture);
            Layer2D layer = new Layer2D(width, height);
            layer.MapTitle = mapTitle;

            // CSV values row by row, as written (tile ids are not offset by firstgid).
            string[] cells = layerElement["data"].InnerText.Split(new char[] { ',', '\n', '\r', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < cells.Length; i++)
            {
                layer.Set(i % width, i / width, int.Parse(cells[i], CultureInfo.InvariantCulture));
            }
            layers.Add(layer);
        }
    }

    public Layer2D GetLayer(int index)
    {
        return layers[index];
    }
}
