/*
 * Serializable tooltip data: a header and a description, each as an ID and a string, plus named
 * variables whose text is produced on demand by functions.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN;

[Serializable]
public class TextTooltip
{
    public long HeaderID;
    public string Header;
    public long DescriptionID;
    public string Description;
    public Dictionary<string, Func<string>> Variables;
    public DiscoveryCard DiscoveryCard;
    public bool UseMoreInfo = true;
}
