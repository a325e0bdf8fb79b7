/*
 * A serializable row pairing an objNameId with a name and a file name.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjName
{
    public int objNameId;
    public string chrName;
    public string fileName;
}
