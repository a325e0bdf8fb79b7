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
    /// Loads the text asset key through Addressables; every layer gets the title of map mapId.
    /// </summary>
    public IEnumerator Load(string key, int mapId)
    {
        layers = new List<Layer2D>();
        AsyncOperationHandle<TextAsset> handle = Addressables.LoadAssetAsync<TextAsset>(key);
        yield return handle;
        TextAsset asset = handle.Result;
        if (asset == null)
        {
            Debug.LogError("Map " + key + " could not be loaded");
            yield break;
        }

        string mapTitle = string.Empty;
        if (Res.Master.mapData != null)
        {
            MapData mapData = Res.Master.mapData.Find(mapId);
            if (mapData != null && mapData.mapTitle != null)
            {
                mapTitle = mapData.mapTitle;
            }
        }

        XmlDocument document = new XmlDocument();
        document.LoadXml(asset.text);
        Addressables.Release(handle);
        XmlElement map = document.DocumentElement;
        int mapWidth = ReadInt(map, "width", 0);
        int mapHeight = ReadInt(map, "height", 0);

        foreach (XmlNode node in map.SelectNodes("layer"))
        {
            XmlElement layerElement = (XmlElement)node;
            int width = ReadInt(layerElement, "width", mapWidth);
            int height = ReadInt(layerElement, "height", mapHeight);
            Layer2D layer = new Layer2D(width, height);
            layer.MapTitle = mapTitle;

            XmlElement data = layerElement["data"];
            if (data == null || data.GetAttribute("encoding") != "csv")
            {
                Debug.LogError("Map " + key + ": layer " + layerElement.GetAttribute("name") + " is not CSV");
            }
            else
            {
                // Values row by row, as written (tile ids are not offset by firstgid).
                string[] cells = data.InnerText.Split(new char[] { ',', '\n', '\r', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < cells.Length && i < width * height; i++)
                {
                    layer.Set(i % width, i / width, int.Parse(cells[i], CultureInfo.InvariantCulture));
                }
            }
            layers.Add(layer);
        }
    }

    // null when there is no such layer.
    public Layer2D GetLayer(int index)
    {
        if (index < 0 || index >= layers.Count)
        {
            return null;
        }
        return layers[index];
    }

    private static int ReadInt(XmlElement element, string name, int defaultValue)
    {
        string value = element.GetAttribute(name);
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        return int.Parse(value, CultureInfo.InvariantCulture);
    }
}
