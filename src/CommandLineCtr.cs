/*
 * Opens and closes an in-game command console and runs typed commands as game events. The static
 * Togge method stops the game and disables player control while the panel is open, and reverses
 * both when it closes. Enter in Update sends the typed line to EventManager and closes the panel.
 * While open, each object of the current gate and each character in the scene gets a floating name
 * label.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using Assets.Scripts.Model;

public class CommandLineCtr : MonoBehaviour {
    /// <summary>
    /// Holds the open panel's instance, or null when closed; Togge uses it to choose open or close.
    /// </summary>
    public static CommandLineCtr _CommandLineCtr;
    /// <summary>
    /// Name labels created by CreateAllObjName, kept so ClearAllObjName can destroy them.
    /// </summary>
    public List<GameObject> objs = new List<GameObject>();

    public UIInput InputCtr;
    public static void Togge(){
        if (_CommandLineCtr != null){
            LGame.Run();
            DestroyImmediate(_CommandLineCtr.gameObject);
            _CommandLineCtr.ClearAllObjName();
            _CommandLineCtr = null;
            LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().enabled = true;

            // Looked up by name, so it is removed only if such an object exists in the scene.
            GameObject charAttributeCtr = GameObject.Find("CharAttributeCtr");
            if (charAttributeCtr != null){
                GameObject.Destroy(charAttributeCtr);
            }

        }else{
            LGame.Stop();
            GameObject prefab = RENNETIXResource.Load<GameObject>("Prefabs/UI/CommandLinePanel");
            _CommandLineCtr = Instantiate(prefab).GetComponent<CommandLineCtr>();
            _CommandLineCtr.InputCtr.isSelected = true;
            LPlayerStatus.GetCurrentPlayer().GetComponent<PlayerController>().enabled = false;
            _CommandLineCtr.CreateAllObjName();
        }
    }

    void Start(){
    
    }

    void Update(){
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)){
            // Enter on an empty line just closes the panel without sending an event.
            if (InputCtr == null || string.IsNullOrEmpty(InputCtr.value)){
                Togge();
                return;
            }
            // For input "X 1 2", X becomes the event name and Params gets "1" and "2"; two spaces
            // in a row add an empty parameter.
            string[] strs = InputCtr.value.Split(' ');
            OneEvent one = new OneEvent();
            // Enum.Parse throws on a word that is not a GameEventType name, so the lines after it
            // are then skipped.
            one.Name = (GameEventType)System.Enum.Parse(typeof(GameEventType), strs[0]);
            for (int i = 1; i < strs.Length; i++){
                one.Params.Add(strs[i]);
            }
            EventManager.ExcuteEvent(one);
            InputCtr.value = string.Empty;
            Togge();
        }
    }

    public void CreateAllObjName(){
        // Calling this with labels already present removes them instead.
        if (objs.Count > 0){
            ClearAllObjName();
            return;
        }
        List<EGateObject> eGates = LObjectIndex.ListGateObjByGateID(LMapStatus.GetCurrentGate().ID);

        List<GameObject> names = new List<GameObject>();
        foreach (EGateObject item in eGates){
            GameObject go = GameObject.Find(item.Name);
            if (go == null){
                continue;
            }
            names.Add(go);
            GameObject prefab = RENNETIXResource.Load<GameObject>("Prefabs/UI/3dText");
            GameObject instance = Instantiate(prefab);
            // Parenting at local zero puts the label on the object's origin and makes it follow
            // the object.
            instance.transform.parent = go.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.GetComponent<TextMesh>().text = go.name;
            objs.Add(instance);
        }

        CharCtr[] chars = FindObjectsOfType<CharCtr>();
        foreach (CharCtr charCtr in chars){
            GameObject go = charCtr.gameObject;
            // Skips characters already labelled as gate objects, so none gets two labels.
            if (names.Contains(go)){
                continue;
            }
            GameObject prefab = RENNETIXResource.Load<GameObject>("Prefabs/UI/3dText");
            GameObject instance = Instantiate(prefab);
            instance.transform.parent = go.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.GetComponent<TextMesh>().text = go.name;
            objs.Add(instance);
        }
    }

    public void ClearAllObjName(){
        foreach (GameObject item in objs){
            Destroy(item);
        }
        objs.Clear();
    }
}
