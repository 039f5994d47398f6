/*
 * Shows a one-time dialog when the player walks into this object's trigger volume. Start ensures
 * there is a trigger BoxCollider and registers the object with LMapStatus under a key built from
 * groupName. On entry the object is marked dead in that status store and any dialog objects
 * already in the scene are removed. A new DialogCrt is then spawned, either at once or after
 * LazyTime seconds, and this component removes itself.
 */
using UnityEngine;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
public class DialogBoxTrigger : MonoBehaviour {
    public string groupName;
    private GameObject player;
    private GameObject uiroot;
    private GameObject dialogcrt;
    /// <summary>
    /// Set on the first qualifying entry and never reset, so later entries do nothing before the
    /// component is destroyed.
    /// </summary>
    private bool IsTriggered = false;

    public float LazyTime = 0;

    public bool SaveStatus = true;
    void Start () {
        BoxCollider collider = this.GetComponent<BoxCollider> ();
        if (collider == null) {
            collider = this.gameObject.AddComponent<BoxCollider> ();
        }
        collider.isTrigger = true;
        this.gameObject.layer = (int)GameLevel.ObstacleTrigger;
        LMapStatus.CheckObjectTriggerLife (this, this.gameObject.name, SaveStatus, ("_DialogBox" + this.groupName));
        player = GameObject.FindGameObjectWithTag ("Player");
        uiroot = GameObject.Find ("UI Root");
        if (player == null) {
            Debug.Log ("Transform can not find player");
        }
    }

    void OnTriggerEnter (Collider collider) {
        if (LGame.IsStop) {
            return;
        }
        if (LMapStatus.InGateChange) {
            return;
        }
        if (collider.tag == "Player" && !collider.gameObject.name.Contains ("_Goust")) {
            if (IsTriggered == true)
                return;
            IsTriggered = true;
            // Any dialog still open from another trigger is destroyed first, and UIGlobCtr.Dialog
            // is cleared, so only the new one remains.
            GameObject goDC = GameObject.Find ("DialogCrt(Clone)");
            if (goDC != null) {
                Destroy (goDC);
                UIGlobCtr.Dialog = null;
            }
            GameObject goDB = GameObject.Find ("DialogBox(Clone)");
            if (goDB != null) {
                Destroy (goDB);
            }
            IMObjectBase statusMySelf = new IMObjectBase ();
            statusMySelf.Name = this.gameObject.name;
            statusMySelf.IsDead = true;
            LMapStatus.ChangeObjectStatus (statusMySelf, SaveStatus, ("_DialogBox" + this.groupName));
            if (LazyTime == 0) {
                ShowDialog ();
            } else {
                // Invoke finds the method by its name, so renaming ShowDialog would break delayed
                // dialogs.
                Invoke ("ShowDialog", LazyTime);
            }
        }
    }

    private void ShowDialog () {
        dialogcrt = Instantiate (RENNETIXResource.Load ("Prefabs/UI/DialogCrt")) as GameObject;
        UIGlobCtr.Dialog = dialogcrt;
        // UIGlobCtr.Dialog is already assigned at this point, so a failed load leaves it null. On
        // that path the component is not destroyed, but IsTriggered stays true.
        if (dialogcrt == null) {
            Debug.Log ("DialogCtr GameObject can not null");
            return;
        }
        dialogcrt.AddComponent<DialogCrt> ();
        dialogcrt.GetComponent<DialogCrt> ().dialogtagnu = this.groupName;
        Destroy(this);
    }
}
