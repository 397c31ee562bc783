/*
 * One row in the challenge editor that points by index at an entry of either the user list or the
 * default list. Delete asks the editor to confirm first. Edit opens the on-screen keyboard, and
 * Update polls it each frame until the user finishes with non-empty text. It then writes the
 * change, saves, and has the editor rebuild every row.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditChallengeRow : MonoBehaviour {
    public Text challengeText;
    public Button editButton;
    public Button deleteButton;
    /// <summary>
    /// RemoveAt shifts later indices, which is why rows are rebuilt after every change.
    /// </summary>
    private int challengeId;
    private bool isUserChallenge;

    private TouchScreenKeyboard editKb;

    void Start() {
        editButton.onClick.AddListener(onEditButton);
        deleteButton.onClick.AddListener(onDeleteButton);
    }

    public void setChallengeId(int id) {
        challengeId = id;
    }

    public void setIsUserChallenge(bool isUserChallenge) {
        this.isUserChallenge = isUserChallenge;
    }

    void onEditButton() {
        editKb = TouchScreenKeyboard.Open(challengeText.text, TouchScreenKeyboardType.Default, true, true);
    }

    void onDeleteButton(){
        EditChallenges.instance.SetDeleteCandidateAndShowWindow(this);
    }

    public void DeleteChallenge() {
        if (isUserChallenge) {
            Database.instance.challenges.userChallenges.RemoveAt(challengeId);
        } else {
            Database.instance.challenges.defaultChallenges.RemoveAt(challengeId);
        }

        Database.instance.saveChallenges();
    }

    void Update() {
        if (editKb != null && editKb.status == TouchScreenKeyboard.Status.Done &&
            editKb.status != TouchScreenKeyboard.Status.Canceled && editKb.text.Length > 0) {
                    if (isUserChallenge) {
                        Database.instance.challenges.userChallenges[challengeId] = editKb.text;
                    } else {
                        DeleteChallenge();
                        Database.instance.challenges.userChallenges.Add(editKb.text);
                    }
                    Database.instance.saveChallenges();
                    EditChallenges.instance.refreshList();
                    
                    // Cleared so the finished keyboard is not applied again on the next frame.
                    editKb = null;
        }
    }
}
