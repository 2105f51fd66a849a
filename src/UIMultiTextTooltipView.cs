/*
 * Fills a tooltip with a header, a description and a shift line, each from a text tag ID when it
 * is nonzero and from a raw string otherwise. A nonzero shift ID switches the tooltip to more-info
 * mode: the additional content is hidden, and a more-info marker appears when there is a
 * description ID.
 */
using System;
using VALSAFEN.UI;
using System.Collections.Generic;
using Cards;
using DG.DeExtensions;
using UnityEngine;
using UnityEngine.UI;


public class UIMultiTextTooltipView : UIBaseDataView<MultiTextTooltip>
{
    public UITextView Header;
    public UITextView Description;
    public UITextView Shift;
    public UIBaseElement AdditionalContent;
    public UIBaseElement MoreInfo;

    public override void InitData()
    {
        base.InitData();

        // If ShiftID 5 and DescriptionID 7 are set, the additional content is hidden and the
        // more-info marker is shown. If ShiftID is 0, the content shows when a description ID or
        // text exists, and the marker stays hidden.
        if (Data.UseMoreInfo)
        {
            AdditionalContent?.Hide();
        }
        else
        {
            AdditionalContent?.SetVisible(Data.DescriptionID != 0 || !Data.Description.IsNullOrEmpty(true));
        }


        if (Data.UseMoreInfo)
        {
            MoreInfo?.SetVisible(Data.DescriptionID != 0);
        }
        else
        {
            MoreInfo?.SetVisible(false);
        }
        
        
        if(Data.HeaderID!=0)
        {
            // Variables are passed only with tag IDs; raw strings are shown as given.
            Header?.SetID(Data.HeaderID, Data.Variables);
        }
        else
        {
            Header?.SetValue(Data.Header);
        }
        
        if(Data.DescriptionID!=0)
        {
            Description?.SetID(Data.DescriptionID, Data.Variables);
        }
        else
        {
            Description?.SetValue(Data.Description);
        }

        if(Data.ShiftID!=0)
        {
            Shift?.SetID(Data.ShiftID, Data.Variables);
        }
        else
        {
            Shift?.SetValue(Data.Shift);
        }

    }
    
}



/// <summary>
/// This is the data for UIMultiTextTooltipView. For each text, the tag ID is preferred over the
/// string, and Variables maps names to delegates that produce the values used with the tagged
/// texts.
/// </summary>
[Serializable]
public class MultiTextTooltip
{
    public long HeaderID;
    public string Header;
    public long DescriptionID;
    public string Description;
    
    
    public long ShiftID;
    public string Shift;

    public bool UseMoreInfo => ShiftID != 0;
    
    public Dictionary<string,Func<string>> Variables;
}
