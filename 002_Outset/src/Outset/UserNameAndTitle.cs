/*
 * Drives a name plate. Awake finds the Title, Name and Killer children and blanks them. SetName
 * fills the name and shows the title only when one is given, and ShowKillerTitle reveals the
 * killer image. Update hides that image once the _timeCount countdown reaches zero; the countdown
 * runs only while the value is positive.
 */
namespace Outset
{
    using UnityEngine;

    public class UserNameAndTitle : MonoBehaviour
    {
        private GameObject _titleRoot;
        private UnityEngine.UI.Text _name;
        private UnityEngine.UI.Text _title;
        private UnityEngine.UI.Image _killer;

        private float _timeCount;

        void Awake()
        {
            // The children are found by path, so a missing Title, Title/Text, Name/Text or Killer
            // child throws here.
            _titleRoot = this.transform.Find("Title").gameObject;
            _title = this.transform.Find("Title/Text").GetComponent<UnityEngine.UI.Text>();
            _title.text = string.Empty;
            _name = this.transform.Find("Name/Text").GetComponent<UnityEngine.UI.Text>();
            _name.text = string.Empty;
            _killer = this.transform.Find("Killer").GetComponent<UnityEngine.UI.Image>();
            _killer.enabled = false;
        }

        public void SetName(string nname, string ntitle)
        {
            _name.text = nname;
            // Only the exact empty string hides the title; a null title takes the else branch and
            // is assigned as the text.
            if (ntitle == string.Empty)
            {
                _titleRoot.SetActive(false);
            }
            else
            {
                _titleRoot.SetActive(true);
                _title.text = ntitle;
            }
        }

        public void ShowKillerTitle()
        {
            if (!_killer.enabled)
            {
                _killer.enabled = true;
            }
        }

        void Update()
        {
            if (_timeCount > 0)
            {
                _timeCount -= Time.deltaTime;
                if (_timeCount <= 0)
                {
                    _killer.enabled = false;
                }
            }
        }
    }
}
