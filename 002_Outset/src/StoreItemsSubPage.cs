/*
 * Switches among StoreItemsScroll lists with a row of tab buttons. Init picks the tab from its
 * options, re-initialises and hides every scroll, and marks itself dirty. LateUpdate then calls
 * RefreshUI, which shows and refreshes the current tab's scroll and highlights its button and
 * frame. The tab value is used directly as the index into itemsScrolls, subBtnImgs and frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class StoreItemsSubPage : WidgetBase
{
	public enum WidgetBtnTag
	{
		None = -1,
		Weapon = 0,
		Aide,
		Skin,
		Consumable
	}

	public Sprite firstBtnSpriteNormal;
	public Sprite firstBtnSpriteLight;
	public Sprite otherBtnSpriteNormal;
	public Sprite otherBtnSpriteLight;

	public UnityEngine.UI.Image[] subBtnImgs;
	public StoreItemsScroll[] itemsScrolls;

	public UnityEngine.UI.Image[] frame;

	private WidgetBtnTag _curBtnTag;
	private WidgetBtnTag _preBtnTag = WidgetBtnTag.None;

	void LateUpdate()
	{
		if (_isDirty)
		{
			Log.D("LateUpdate >> isDirty");
			_isDirty = false;
			RefreshUI();
		}
	}

	public override void Init(params object[] options)
	{
		_preBtnTag = _curBtnTag;
		// With no options or a null first option, the Weapon tab is used.
		if (options.Length == 0 || options[0] == null)
		{
			_curBtnTag = WidgetBtnTag.Weapon;
		}
		else
		{
			_curBtnTag = (WidgetBtnTag)options[0];
		}
		for (int i = 0; i < itemsScrolls.Length; ++i)
		{
			itemsScrolls[i].Init();
			itemsScrolls[i].gameObject.SetActive(false);
		}
		_isDirty = true;
	}

	public void SubWidgetBtnClicked(int tag)
	{
		// Clicking the tab that is already current does nothing.
		if (tag == (int)_curBtnTag)
			return;
		// The page deactivates itself before broadcasting the new tab.
		this.gameObject.SetActive(false);
		_preBtnTag = _curBtnTag;
		_curBtnTag = (WidgetBtnTag)tag;
		EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_SubPageParamChanged, new object[] { _curBtnTag });
		RefreshUI();

	}

	private void RefreshUI()
	{
		// The current tag must be from 0 to itemsScrolls.Length - 1; None (-1) cannot be used as
		// an index.
		StoreItemsScroll curItemsScroll = itemsScrolls[(int)_curBtnTag];
		curItemsScroll.gameObject.SetActive(true);

		curItemsScroll.Refresh();

		for (int i = 0; i < subBtnImgs.Length; ++i)
		{
			bool selected = i == (int)_curBtnTag;
			// Button 0 uses its own pair of sprites; every other button shares the second pair.
			if (i == 0)
				subBtnImgs[i].sprite = selected ? firstBtnSpriteLight : firstBtnSpriteNormal;
			else
				subBtnImgs[i].sprite = selected ? otherBtnSpriteLight : otherBtnSpriteNormal;
		}
		for (int i = 0; i < frame.Length; ++i)
			frame[i].gameObject.SetActive(i == (int)_curBtnTag);
	}
}
