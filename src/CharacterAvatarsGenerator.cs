/*
 * Builds avatar instances from sprite sets configured per character type, either by drawing a
 * random sprite for each of six parts or by rebuilding one from a combination ID. Awake maps each
 * type string to its list position, and GenerateTypedAvatar and GetSingleImageAvatar look types up
 * in those maps, so they need Awake to have run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharacterAvatarsGenerator : SingletonMonoBehaviour<CharacterAvatarsGenerator>
{
    [UsedImplicitly] [SerializeField] private CharacterAvatar avatarPrefab;
    [UsedImplicitly] [SerializeField] private List<AvatarTypePartsPair> avatarParts;
    [UsedImplicitly] [SerializeField] private List<AvatarTypePair> singleAvatars;

    /// <summary>
    /// Keys are type strings and values the boxed list index; Add throws on a repeated key, so each
    /// type may appear only once per list.
    /// </summary>
    private readonly OrderedDictionary charTypeIndexDict = new OrderedDictionary();
    private readonly OrderedDictionary singleImageIndexDict = new OrderedDictionary();

    #region Internals

    [Serializable]
    private class AvatarParts
    {
        public List<Sprite> bodies;

        public List<Sprite> heads;

        public List<Sprite> hairs;

        public List<Sprite> eyes;

        public List<Sprite> noses;

        public List<Sprite> mouths;
    }

    [Serializable]
    private class AvatarTypePartsPair
    {
        public string type;
        public AvatarParts parts;
    }

    [Serializable]
    private class AvatarTypePair
    {
        public string type;
        public Sprite sprite;
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < avatarParts.Count; i++)
        {
            charTypeIndexDict.Add(avatarParts[i].type, i);
        }

        for (int i = 0; i < singleAvatars.Count; i++)
        {
            singleImageIndexDict.Add(singleAvatars[i].type, i);
        }
    }

    public Sprite GetSingleImageAvatar(string type)
    {
        // A type missing from the map yields null, which throws when unboxed to int.
        return singleAvatars[(int)singleImageIndexDict[type]].sprite;
    }

    public CharacterAvatar GenerateTypedAvatar (string type) {
		CharacterAvatar avatar = Instantiate (avatarPrefab);

		int charTypeIndex = ((int)charTypeIndexDict[type]);
		AvatarParts target = avatarParts[charTypeIndex].parts;

		// Each part list must be non-empty: Random.Range(0, 0) returns 0, and indexing an empty
		// list then throws.
		int bodyId 	= Random.Range (0, target.bodies.Count);
		avatar.body.sprite = target.bodies[bodyId];
		
		int headId 	= Random.Range (0, target.heads.Count);
		avatar.head.sprite = target.heads[headId];
		
		int hairId 	= Random.Range (0, target.hairs.Count);
		avatar.hair.sprite = target.hairs[hairId];

		int eyeId 	= Random.Range (0, target.eyes.Count);
		avatar.eyes.sprite = target.eyes[eyeId];

		int noseId 	= Random.Range (0, target.noses.Count);
		avatar.nose.sprite = target.noses[noseId];

		int mouthId = Random.Range (0, target.mouths.Count);
		avatar.mouth.sprite = target.mouths[mouthId];
		
		// The ID is the type index, a fixed 0, then the body, head, eyes, nose, mouth and hair
		// indices, e.g. 2_0_1_3_0_4_2_5.
		avatar.combinationID = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", charTypeIndex, "0", bodyId, headId, eyeId, noseId, mouthId, hairId);
		return avatar;
	}

    public CharacterAvatar GenerateById(string combinationId)
    {
        // Fields are read by position and field 1 is skipped, so 2_0_1_3_0_4_2_5 gives type 2,
        // body 1, head 3, eyes 0, nose 4, mouth 2 and hair 5; a non-numeric field makes int.Parse
        // throw.
        string[] values = combinationId.Split('_');
        int[] indices = Array.ConvertAll(values, int.Parse);

        CharacterAvatar avatar = Instantiate(avatarPrefab);
        avatar.body.sprite = avatarParts[indices[0]].parts.bodies[indices[2]];
        avatar.hair.sprite = avatarParts[indices[0]].parts.hairs[indices[7]];
        avatar.head.sprite = avatarParts[indices[0]].parts.heads[indices[3]];
        avatar.eyes.sprite = avatarParts[indices[0]].parts.eyes[indices[4]];
        avatar.nose.sprite = avatarParts[indices[0]].parts.noses[indices[5]];
        avatar.mouth.sprite = avatarParts[indices[0]].parts.mouths[indices[6]];
        return avatar;
    }
}
