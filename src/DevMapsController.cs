/*
 * Exposes the last instance to run Awake through a static field, together with its editable list
 * of campaign map nodes.
 */
using System.Collections.Generic;
using VALSAFEN.UI;
using UnityEngine;

public class DevMapsController : MonoBehaviour
{
    public static DevMapsController instance;
    
    public List<UICampaignMapView> MapNodes = new List<UICampaignMapView>();

    private void Awake()
    {
        instance = this;
    }
}
