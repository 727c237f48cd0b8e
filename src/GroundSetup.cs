/*
 * Tiles the ground at startup by copying the ground sprite spritesPerDistrict times for each
 * district the city settings allow. The copies are laid edge to edge, going right from
 * startPosition.
 */
using UnityEngine;

public class GroundSetup : MonoBehaviour
{
	[SerializeField]
	public SpriteRenderer goundSprite;
	
	[SerializeField]
	public Vector3 startPosition;

	[SerializeField] 
	public int spritesPerDistrict = 5;
	
	// Use this for initialization
	void Start ()
	{
		var districtCount = Settings.GetSettings<CitySettings>().maxDistrictCount;
		var spriteWidth = goundSprite.sprite.bounds.size.x;
		var spawnPosition = startPosition;
		for (int districtNo = 0; districtNo < districtCount; districtNo++)
		{
			for (int spriteNo = 0; spriteNo < spritesPerDistrict; spriteNo++)
			{
				var newGroundSprite = Instantiate(goundSprite, spawnPosition, Quaternion.identity);
				// With worldPositionStays false, the spawn position becomes local to this object,
				// e.g. 4 districts × 5 sprites gives 20 tiles.
				newGroundSprite.transform.SetParent(transform, false);
				spawnPosition += new Vector3(spriteWidth, 0, 0);
			}
		}
	}
}
