/*
 * Extension methods on Trait that hand each progression query to the trait's Progression object,
 * passing the trait itself, and return a fixed answer when Progression is null: null for the next
 * or previous trait, false for the checks, -1 for the stage.
 */
using UnityEngine;

namespace LogicEngine {
  public static class TraitExtensions {
    public static Trait GetProgression(this Trait trait) {
      if (trait.Progression != null) {
        return trait.Progression.GetProgression(trait);
      } else {
        return null;
      }
    }

    public static Trait GetRegression(this Trait trait) {
      if (trait.Progression != null) {
        return trait.Progression.GetRegression(trait);
      } else {
        return null;
      }
    }

    public static bool CanProgress(this Trait trait) {
      // The && short-circuits, so CanProgress is only called on a non-null Progression.
      return trait.Progression != null
          && trait.Progression.CanProgress(trait);
    }

    public static bool CanRegress(this Trait trait) {
      return trait.Progression != null
          && trait.Progression.CanRegress(trait);
    }

    public static int GetStage(this Trait trait) {
      if (trait.Progression == null) {
        // -1 means "no Progression"; otherwise Progression's stage is returned unchanged.
        return -1;
      } else {
        return trait.Progression.GetStage(trait);
      }
    }
  }
}
