/*
 * Group view listing CardType items, adding nothing to its base group.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UICardTypeGroup : UIBaseGroupView<CardType> {
}
