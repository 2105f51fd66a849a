/*
 * Applies a face change to a character and then rebuilds the character's portrait. Changes in the
 * same group with no offset colour are dropped first, so the new change replaces them. A change
 * flagged to clear its face part removes the whole group instead of being added.
 */
using LogicEngine;

namespace Cards;

public class ChangeFaceCommand : ICommand
{
    Character  Character;
    FaceChange FaceChange;

    public override string ToString()
    {
        return $"Face of {Character} is Changed";
    }

    public ChangeFaceCommand(Character character, FaceChange faceChange)
    {
        Character  = character;
        FaceChange = faceChange;
    }

    public override void Execute()
    {
        // The loop runs backwards so that RemoveAt does not shift entries that are still to be
        // checked.
        for (int i = Character.Face.FaceChanges.Count - 1; i >= 0; i--)
        {
            if (Character.Face.FaceChanges[i].Group == FaceChange.Group &&
                Character.Face.FaceChanges[i].OffsetColor == 0)
            {
                Character.Face.FaceChanges.RemoveAt(i);
            }
        }

        if (!FaceChange.ClearFacePart)
        {
            Character.Face.FaceChanges.Add(FaceChange);
        }
        else
        {
            // This pass follows the first, so it also removes entries of the group that have an
            // offset colour.
            for (int i = Character.Face.FaceChanges.Count - 1; i >= 0; i--)
            {
                if (Character.Face.FaceChanges[i].Group == FaceChange.Group)
                {
                    Character.Face.FaceChanges.RemoveAt(i);
                }
            }
        }

        VALSAFEN.Portraits.PortraitGenerator.CreatePortrait(Character);
    }

    public override bool CanExecute()
    {
        return Character != null;
    }
}
