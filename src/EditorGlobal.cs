/*
 * Holds the gate selected in the editor and decides which entity types are gate-scoped. Each gate
 * owns a block of GateStep IDs, used by DBase.FilterGateData and GetGateObjectNextID. The gate
 * name also picks the CSV subfolder that DBase writes to. Changing the selection unloads every
 * gate-scoped table from DBManager's default area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Lemon;
using Lemon.Core.CacheDB;
using Lemon.Extensions;

public class EditorGlobal
{
    /// <summary>
    /// Gate N owns IDs N * GateStep to (N + 1) * GateStep - 1. For example, gate 2 owns 2000000 to
    /// 2999999.
    /// </summary>
    public static int GateStep = 1000000; // 关卡编号偏移
    private static EGate SelectedGate;

    public static string SelectedGateName
    {
        get
        {
            if (SelectedGate == null)
            {
                return null;
            }
            return SelectedGate.Name;
        }
    }

    public static void SetSelectedGateByName(string gateName)
    {
        // An unknown name gives null, which clears the selection.
        var gate = LBase.ListAllObject<EGate>().FirstOrDefault(c => c.Name == gateName);
        SetSelectedGate(gate);
    }

    public static void SetSelectedGate(EGate gate)
    {
        // Selecting the same gate again keeps the cached tables.
        if (SelectedGate == gate)
        {
            return;
        }
        // Unloads before switching, so tables loaded under the previous selection do not stay in
        // the area.
        ClearAllGateObject();
        SelectedGate = gate;
    }

    public static EGate GetSelectedGate()
    {
        return SelectedGate;
    }

    
    /// <summary>
    /// Returns null for non-gate types or when no gate is selected, which makes DBase use the root
    /// CSV folder.
    /// </summary>
    public static string GetGateName(Type type)
    {
        if (IsGateObject(type))
        {
            if (SelectedGate == null)
            {
                return null;
            }
            return SelectedGate.Name;
        }
        return null;
    }

    public static bool IsGateObject(Type type)
    {
        // Lists the same fourteen types that ClearAllGateObject unloads. A type added to only one
        // list would either be filtered by gate without being unloaded on a switch, or unloaded
        // without being filtered.
        if (type == typeof (EDrama) ||
            type == typeof (EDramaItem) ||
            type == typeof (EGateObject) ||
            type == typeof (EStory) ||
            type == typeof (EStoryEvent) ||
            type == typeof (ETask) ||
            type == typeof (ETaskExcute) ||
            type == typeof (ETelnetDialog) ||
            type == typeof (ETips) ||
            type == typeof (EGateGameCondition) ||
            type == typeof (EPrompt) ||
            type==typeof(EPromptKey) ||
            type==typeof(EPromptKeyEvent)||
            type==typeof(EGateGameEvent))
        {
            return true;
        }

        return false;
    }

    public static void ClearAllGateObject()
    {
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EDrama));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EDramaItem));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EGateObject));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EStory));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EStoryEvent));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(ETask));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(ETaskExcute));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(ETelnetDialog));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(ETips));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EGateGameCondition));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EGateGameEvent));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EPrompt));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EPromptKey));
        DBManager.Instance.UnLoadAreaTable(ConfigManager.DefaultArea, typeof(EPromptKeyEvent));
    }

    /// <summary>
    /// Returns one past the highest ID. For gate types this is within the selected gate's block;
    /// otherwise it is over all the data. Gate 3 with no records gives 3000001, and gate 3 with a
    /// highest ID of 3000042 gives 3000043; an empty non-gate list gives 1.
    /// </summary>
    public static int GetGateObjectNextID(Type type, List<object> data)
    {
        int ID = 0;
        if (IsGateObject(type))
        {
            var gate = GetSelectedGate();
            if (gate == null)
            {
                // Returned as is, not incremented, when a gate type has no selected gate.
                return 0;
            }
            var filterData = data.Where(d => (int)(d as EBase).GetValue("ID") >= gate.ID*GateStep
                                             && (int)(d as EBase).GetValue("ID") < (gate.ID + 1)*GateStep).ToList();
            if (filterData.Count == 0)
            {
                ID = gate.ID*GateStep;
            }
            else
            {
                // Each element must be an EBase whose ID is a boxed int, or the cast throws.
                ID = filterData.Max(d => (int)(d as EBase).GetValue("ID"));
            }
        }
        else
        {
            if (data.Count > 0)
            {
                ID = data.Max(d => (int)(d as EBase).GetValue("ID"));
            }
        }


        return ID + 1;
    }

	public static int GetGateObjectNextID<T>(List<T> data)
    {
        return GetGateObjectNextID(typeof (T), data.Select(c => (object) c).ToList());
    }
}
