/*
 * Draws a square screen-space radar centred on one transform, with blips for enemy-tagged and
 * orb-pack-tagged objects. Start sizes and places the radar once. After that, each OnGUI pass
 * draws the background and turns each tagged object's world offset from the center into a rotated,
 * scaled screen offset. Nothing is drawn until SetCenterObject supplies a center, and
 * ExecuteInEditMode makes it draw in the editor too.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode()]
public class MiniMap : MonoBehaviour
{
	public Texture blip;

	public Texture blipChasing;

	public Texture radarBG;

	public Texture selfBlip;

	public Texture orbPackBlip;

	public Transform centerObject;

	public Transform thisTransform;

	public string ownerName;

	public float mapScale;

	public int mapSizePercent;

	public bool checkAIscript;

	public string enemyTag;

	public string orbPackTag;

	public radarLocationValues radarLocation;

	private float mapWidth;

	private float mapHeight;

	private Vector2 mapCenter;

	public Vector2 mapCenterCustom;

	public float offSetY;

	public float offSetX;

	public MiniMap()
	{
		mapScale = 0.3f;
		mapSizePercent = 15;
		checkAIscript = true;
		enemyTag = "Enemy";
		orbPackTag = "OrbPowerUp";
		radarLocation = radarLocationValues.bottomLeft;
	}

	public virtual void Awake() => thisTransform = transform;

	public virtual void Start() => setMapLocation();

	public virtual void SetCenterObject(Transform centerObject) => this.centerObject = centerObject;

	public virtual void SetOwnerName(string ownerName) => this.ownerName = ownerName;

	public virtual void OnGUI()
	{
		if (centerObject == null) return;

		var xpos = centerObject.position.x * mapScale;

		var ypos = centerObject.position.z * mapScale;

		GUI.DrawTexture(new Rect(0 + mapCenter.x - mapWidth / 2 + offSetX, 0 + mapCenter.y - mapHeight / 2 + offSetY, mapWidth, mapHeight), radarBG);

		DrawBlipsForEnemies();
		DrawBlipsForOrbPack();
	}

	public virtual void DrawBlipsForOrbPack()
	{
		GameObject[] g;

		g = GameObject.FindGameObjectsWithTag(orbPackTag);

		foreach (GameObject go in g)
		{
				drawBlip(go, orbPackBlip);
		}
	}

	public virtual void drawBlip(GameObject go, Texture aTexture)
	{
		var centerPosition = centerObject.position;

		var position = go.transform.position;

		var dist = Vector3.Distance(centerPosition, position);

		var dx = centerPosition.x - position.x;

		var dz = centerPosition.z - position.z;

		var anglerad = Mathf.Atan2(dx, dz);

		// The bearing is rotated by the center's yaw, so the map turns with it. Example: center at
		// the origin with yaw 0 and a target at z = 10 give dx = 0 and dz = -10. atan2 gives 180
		// degrees, and subtracting 270 gives -90. That makes mapX = 0 and mapZ = -10, scaled to
		// -3, and since GUI y grows downward the target appears above the center.
		var angleDegree = anglerad * 180 / Mathf.PI - 270 - centerObject.eulerAngles.y;

		var mapX = dist * Mathf.Cos(angleDegree * Mathf.PI / 180);

		var mapZ = dist * Mathf.Sin(angleDegree * Mathf.PI / 180);

		mapX *= mapScale;
		mapZ *= mapScale;

		// Objects beyond half the radar width in world units are not drawn. A 192-pixel radar at
		// scale 0.3 gives a limit of 96 / 0.3 = 320 units.
		if (dist > ((mapWidth * 0.5f) / mapScale)) return;

		GUI.DrawTexture(new Rect(0 + mapCenter.x + mapX, 0 + mapCenter.y + mapZ, 16, 16), aTexture);
	}

	public virtual void DrawBlipsForEnemies()
	{
		GameObject[] g = null;

		g = GameObject.FindGameObjectsWithTag(enemyTag);

		foreach (GameObject aGameObject in g)
		{
			// An enemy-tagged object named ownerName gets the self blip.
			if (!aGameObject.name.Equals(ownerName)) drawBlip(aGameObject, this.blip);
			else drawBlip(aGameObject, this.selfBlip);
		}
	}

	public virtual UnityScript.Lang.Array FilterOwner(GameObject[] gos)
	{
		var result = new UnityScript.Lang.Array();

		// Returns the objects not named ownerName and draws the owner's blip along the way.
		foreach (GameObject go in gos) if (!go.name.Equals(this.ownerName)) result.Add(go); else drawBlip(go, this.selfBlip);

		return result;
	}

	public virtual void setMapLocation()
	{
		checked
		{
			// This integer product is checked, so it throws on overflow. A 1280-pixel-wide screen
			// at 15 percent gives 192.
			mapWidth = Screen.width * mapSizePercent / 100f;

			mapHeight = mapWidth;

			// Each preset puts the center half the radar size in from the chosen edges. bottomLeft
			// on a 1280 by 720 screen gives (96, 624), and custom uses mapCenterCustom as given.
			if (this.radarLocation == radarLocationValues.topLeft) mapCenter = new Vector2(0 + mapWidth / 2, mapWidth / 2);
			else if (this.radarLocation == radarLocationValues.topCenter) mapCenter = new Vector2(Screen.width / 2, 0 + mapHeight / 2);
			else if (this.radarLocation == radarLocationValues.topRight) mapCenter = new Vector2(Screen.width - mapWidth / 2, mapHeight / 2);
			else if (this.radarLocation == radarLocationValues.middleLeft) mapCenter = new Vector2(0 + mapWidth / 2, Screen.height / 2);
			else if (this.radarLocation == radarLocationValues.middleCenter) mapCenter = new Vector2(Screen.width / 2, Screen.height / 2);
			else if (this.radarLocation == radarLocationValues.middleRight) mapCenter = new Vector2(Screen.width - mapWidth / 2, Screen.height / 2);
			else if (this.radarLocation == radarLocationValues.bottomLeft) mapCenter = new Vector2(0 + mapWidth / 2, Screen.height - mapHeight / 2);
			else if (this.radarLocation == radarLocationValues.bottomCenter) mapCenter = new Vector2(Screen.width / 2, Screen.height - mapHeight / 2);
			else if (this.radarLocation == radarLocationValues.bottomRight) mapCenter = new Vector2(Screen.width - mapWidth / 2, Screen.height - mapHeight / 2);
			else if (this.radarLocation == radarLocationValues.custom) mapCenter = mapCenterCustom;
		}
	}
	
	public new virtual void Main()
	{
	}
}
