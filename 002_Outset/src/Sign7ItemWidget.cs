/*
 * Fills one reward item widget: Init stores the item id, optional PropsRev id, count and finished
 * flag, loads the matching Props and PropsRev records, and RefreshUI draws icon, count, finished
 * state and name from them. Ids 900001 and 900002 and the Isbao flag use the fixed Coin, Dim and
 * CoinAndDim sprites instead of a looked-up icon. When ImgPropIcon is assigned, weapon items keep
 * _imgIcon and show enterbtn, while other items switch to ImgPropIcon with their count.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class Sign7ItemWidget : MonoBehaviour
	{
		public Image _imgIcon;
        public Image ImgPropIcon;
        public Label _lbNum;
		public Image _imgBg;
		public Image _imgFinish;
        public GameObject _kuang;
        public Text _Name;
		
		int _id;
		int _revId;
		int _num;
        Props _prop;
		PropsRev _propRev;
		bool _isFinish;
        bool Isbao;
        public GameObject enterbtn;
        public Image WeaponIcon;
        public Sprite Coin;
        public Sprite Dim;
        public Sprite CoinAndDim;
        /// <summary>
        /// id must resolve to a Props in StorageManager, since RefreshUI reads _prop for the name
        /// without a null check.
        /// </summary>
        public void Init( int id, int revId, int num, bool isFinish,bool IsBao=false)
		{
			_id = id;
			_revId = revId;
			_num = num;
			_isFinish = isFinish;
            Isbao = IsBao;
            _prop = FrameWork.Singleton<StorageManager>.Instance.GetProps(_id);
			// A revId of 0 or less means no PropsRev; _propRev is reset to null so a reused widget
			// drops an older record.
			if (_revId > 0)
			{
				_propRev = DAO<PropsRev>.GetById(_revId);
			}else{
				_propRev = null;
			}
			
			RefreshUI();
		}
		
		void RefreshUI()
		{
            // Isbao shows a count of 1 here, but the ImgPropIcon branch below can replace it with
            // num.
            if (Isbao)
            {
                _lbNum.Text = "1";
            }
            else
            {
                _lbNum.Text = _num.ToString();
            }
            // Icon priority is Isbao, then id 900001, then 900002, then the prop's big icon.
            if (Isbao)
            {
                _imgIcon.sprite = CoinAndDim;
            }
            else if (_id == 900001)
            {
                _imgIcon.sprite = Coin;
            }
            else if (_id == 900002)
            {
                _imgIcon.sprite = Dim;
            }
            else
            {
                if (_propRev != null)
                {
                    _imgIcon.sprite =  Outset.ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id), false);
                    int colorLevel = WeaponData.GetWeaponColorWithStarLv(_propRev.star);
                }
                else
                {
                    _imgIcon.sprite = Outset.ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id), false);
                    int colorLevel = _prop.color;
                }

                if (ImgPropIcon != null && DAO<WeaponInfo>.GetById(_id) != null)
                {
                    _imgIcon.sprite = Outset.ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id), false);
                }
            }

            // With ImgPropIcon assigned, ids found in WeaponInfo hide the count and show enterbtn;
            // others hide _imgIcon and show ImgPropIcon with the same sprite priority and num as
            // the count, even when Isbao.
            if (ImgPropIcon != null)
            {
                if (DAO<WeaponInfo>.GetById(_id)!=null)
                {
                    enterbtn.SetActive(true);
                    _imgIcon.enabled = true;
                    ImgPropIcon.enabled = false;
                     _lbNum.Text = string.Empty;
                }
                else
                {
                    enterbtn.SetActive(false);
                    _imgIcon.enabled = false;
                    ImgPropIcon.enabled = true;
                    _lbNum.Text = _num.ToString();
                    if (Isbao)
                    {
                        ImgPropIcon.sprite = CoinAndDim;
                    }
                    else if (_id == 900001)
                    {
                        ImgPropIcon.sprite = Coin;
                       
                    }
                    else if (_id == 900002)
                    {
                        ImgPropIcon.sprite = Dim;
                    }
                    else
                    {
                        ImgPropIcon.sprite = Outset.ResUtil.GetBigPropIconByPropId(_id);
                    }
                }
              
            }
           
            // A finished item shows _imgFinish unless the background's third child is active, then
            // shows _kuang instead; an unfinished item only hides _imgFinish and leaves _kuang as
            // it was.
            if (_isFinish)
            {

                if (!_imgBg.transform.GetChild(2).gameObject.activeSelf)
                {
                    _imgFinish.gameObject.SetActive(true);
                    _kuang.SetActive(false);
                   

                }
                else
                {
                    _imgFinish.gameObject.SetActive(false);
                    _kuang.SetActive(true);
                }
            }else{
				_imgFinish.gameObject.SetActive (false);
			}

            string name = string.Empty;
                // Type 0 props take their name from Props; other types look up the PurchaseItem
                // with the same id, which must exist or this throws.
                if (_prop.type == 0)
                {
                    name = Outset.Localization.Instance.GetText(_prop.name);
                }
                else
                {
                    var purchaseItem = DAO<PurchaseItem>.GetById(_prop.id);
                    name = Outset.Localization.Instance.GetText(purchaseItem.name);
                }

                // Isbao uses the fixed mall5 text instead of the prop name.
                if (Isbao)
            {
                _Name.text = Outset.Localization.Instance.GetText("mall5");
            }
            else
            {
                _Name.text = name;
            }
            // WeaponIcon is set only when a PurchaseItem with this id exists, from its icon name
            // plus the UINew suffix.
            if(WeaponIcon!=null)
            {
               var weaponname= DAO<PurchaseItem>.GetById(_id);
                if(weaponname!=null)
                {
                    WeaponIcon.sprite = Outset.ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(_id).icon+"UINew",true,true);
                }
            }
		}
	}
