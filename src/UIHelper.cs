using UnityEngine;

public static class UIHelper
{
    /// <summary>
    /// Builds the character's portrait under parent, moved by offset and sized size by size. The
    /// first portrait of a character is drawn at random for its skin and its id kept in avatarID,
    /// so the character shows the same face everywhere and after a reload.
    /// </summary>
    public static CharacterAvatar SetupCharacterAvatar(CharacterData data, Transform parent, Vector2 offset, float size)
    {
        CharacterAvatar avatar;
        if (string.IsNullOrEmpty(data.avatarID))
        {
            avatar = CharacterAvatarsGenerator.Instance.GenerateTypedAvatar(data.characterSkin);
            data.avatarID = avatar.combinationID;
        }
        else
        {
            avatar = CharacterAvatarsGenerator.Instance.GenerateById(data.avatarID);
        }

        RectTransform rectTransform = avatar.GetComponent<RectTransform>();
        rectTransform.SetParent(parent, false);
        rectTransform.anchoredPosition = offset;
        rectTransform.sizeDelta = new Vector2(size, size);
        return avatar;
    }
}
