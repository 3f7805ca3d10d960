/*
 * Each time the panel opens, it shows one of two text objects and hides the other. The choice
 * depends on whether the plugin's channel ID equals a single literal.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using System.Collections.Generic;	// to be able to use Lists

public class AgeOfRightPanelController : MenuPanel
{
	public GameObject	TextM4399 ;
	public GameObject	TextTaptap ;

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
		UpdateTextByChannel( );
	}

    public override void OnWillClose()
    {
        base.OnWillClose();
    }

	public void UpdateTextByChannel()
	{
		// String.Equals is ordinal and case-sensitive, so any other or differently cased ID shows
		// the second text.
		bool isM4399 = Plugin_Miririo.Instance.GetChannelID().Equals("m4399") ;

		TextM4399.SetActive(isM4399) ;
		TextTaptap.SetActive(!isM4399) ;

	}

}
