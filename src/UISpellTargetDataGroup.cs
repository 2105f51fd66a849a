/*
 * Places spell target views in the default content container or, when grouping is on, under the
 * Content child whose index matches the owner's position in the battle's enemy list. InitHeaders
 * activates only the first N header and group children.
 */
using Cards;
using VALSAFEN.UI;
using UnityEngine;

public class UISpellTargetDataGroup : UIBaseGroupView<SpellTargetData>
{
    protected override Transform GetContent(SpellTargetData data)
    {
        if (!UseGrouping)
        {
            return base.GetContent(data);
        }

        int groupIndex = CalculateGroupIndex(data);
        return Content.GetChild(groupIndex);
    }

    private int CalculateGroupIndex(SpellTargetData data)
    {
        // Falls back to group 0 when there is no battle controller, no enemy list or no matching
        // enemy, so the lookup never returns -1.
        int enemyIndex = BattleController.instance?.Enemies?.FindIndex(enemy => enemy.Data == data.Owner) ?? -1;
        return enemyIndex == -1 ? 0 : enemyIndex;
    }

    public void InitHeaders(int headersCount)
    {
        if (UseGrouping && HeadersRoot != null)
        {
            for (int i = HeadersRoot.childCount - 1; i >= 0; i--)
            {
                HeadersRoot.GetChild(i).gameObject.SetActive(i < headersCount);
            }
        }

        if (UseGrouping)
        {
            // Group containers are toggled even without HeadersRoot; for example, headersCount 2
            // with four children shows children 0 and 1 and hides 2 and 3.
            for (int i = Content.childCount - 1; i >= 0; i--)
            {
                Content.GetChild(i).gameObject.SetActive(i < headersCount);
            }
        }
    }

    public bool UseGrouping;
    public Transform HeadersRoot;
}
