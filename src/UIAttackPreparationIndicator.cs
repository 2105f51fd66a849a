/*
 * Pip that shows its icon while active and punch-scales once each time it turns from inactive to
 * active.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAttackPreparationIndicator : UIBaseElement
{
    public UIBaseElement ActiveIcon;
    public bool IsActive = false;

    public void SetActive(bool active)
    {
        if(IsActive == false && active == true)
        {
            transform.DOPunchScale(Vector3.one * 0.5f, 0.3f, 2);
        }

        IsActive = active;
        ActiveIcon?.SetVisible(IsActive);
    }
}
