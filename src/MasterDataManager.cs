/*
 * Serialized references to the master data tables, reached by other code through Res.Master.
 */
using UnityEngine;

public class MasterDataManager : MonoBehaviour
{
    public MapDataTable mapData;
    public EventFlowTable eventFlow;
    public MapMoveEventTable mapMoveEvent;
    public MapObjFlowTable mapObjFlow;
    public ObjNameTable objNameTable;
    public InitGameStateTable initGameStateTable;
    public InitSaveSlotTable initSaveSlotTable;
}
