/*
 * Confirmation dialog that shows the spell to unlock. Overload resolution uses the argument's
 * static type, so a combo spell held in a SpellType variable goes to the plain spell view.
 */
using VALSAFEN;
using VALSAFEN.UI;
using LogicEngine;

public class UISpellUnlockConfirmationForm : UIModalDialogForm
{
    public UISpellTypeView SpellTypeView;
    public UIComboSpellTypeView ComboSpellTypeView;

    public void SetSpellType(LogicEngine.SpellType spellType)
    {
        SpellTypeView?.SetData(spellType);
        SpellTypeView?.Show();
    }

    public void SetSpellType(LogicEngine.ComboSpellType comboSpellType)
    {
        ComboSpellTypeView?.SetData(comboSpellType);
        ComboSpellTypeView?.Show();
    }
}
