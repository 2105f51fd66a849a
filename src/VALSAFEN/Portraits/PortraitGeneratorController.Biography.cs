using LogicEngine;

namespace VALSAFEN.Portraits
{
    public partial class PortraitGeneratorController
    {
        /// <summary>
        /// The biography shown in the editor and on the export card is the localized description
        /// of the character's dream; it is read again on every language change.
        /// </summary>
        private void SetBiography(CharacterData characterData)
        {
            if (characterData == null)
                return;

            var dream = characterData.Character.Dream;
            string biography = dream != null ? TagValues.GetValue(dream.Description_TagID) : "";

            BioInputField.text = biography;
            BioInputFieldExport.text = biography;
        }

        /// <summary>
        /// Clothing is not part of the face, so a change only renders the current character's
        /// portrait again.
        /// </summary>
        private void OnClothingDataChanged(long clothingID)
        {
            if (CurrentCharacter == null)
                return;

            CreatePortrait(CurrentCharacter.Character.GetPortraitData());
        }
    }
}
