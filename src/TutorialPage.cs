/*
 * Serializable record of a string PageID and a numeric NameID.
 */
using System;

[Serializable]
public class TutorialPage
{
    public string PageID;
    public long NameID;
}
