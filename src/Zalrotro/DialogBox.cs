using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalrotro
{
    /// <summary>
    /// This script should be attached to Object which body gets set as parent of all other UI elements of Dialog, Settings, and Achievements
    /// </summary>
    public class DialogBox : MonoBehaviour
    {
        public Text TitleTxt;
        public Text DescTxt;
        public Text BtnTxt;
        public Button AcceptBtn;

        string CurrentAction = String.Empty;

        /// <summary>
        /// This function is used to set values of dilogbox as well
        /// as inialise it with desired actions
        /// </summary>
        /// <param name="_title"> Title to be set of Title field</param>
        /// <param name="_desc"> description to be set to in Body of dialog </param>
        /// <param name="_btnName"> Text to be set of 2nd button</param>
        /// <param name="_action"> Action to be performed. it will be 'ok'. </param>
        public void setDialog(string _title, string _desc, string _btnName, string _action)
        {
            TitleTxt.text = _title;
            DescTxt.text = _desc;
            BtnTxt.text = _btnName;
            CurrentAction = _action;

            // Removing the old listeners first stops repeated setDialog calls from stacking
            // handlers on the button.
            AcceptBtn.onClick.RemoveAllListeners();
            AcceptBtn.onClick.AddListener(() =>
            {
                ActionOfBtn();
            });
        }

        /// <summary>
        /// This method is used to check which button is pressed and actions about ok button
        /// </summary>
        private void ActionOfBtn()
        {
            // Each action closes the dialog the same way, so the ok branch adds nothing yet.
            if (CurrentAction.Equals("ok"))
            {
            }

            CloseDialog();
        }

        private void CloseDialog()
        {
            // The dialog is only deactivated, so it can be shown again by a later setDialog.
            gameObject.SetActive(false);
        }
    }
}
