/*
 * Keeps the minimap centred on the player by moving the map opposite to the player, and places
 * pickup indicators in map space.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
	public GameObject PickupIndicatorPrefab;
	public GameObject PickupZoneIndicatorPrefab;

	public RectTransform Map;
	public RectTransform CarIndicator;

	private Transform player;
	private float mapScale;

	void Start()
	{
		player = Dependencies.Get<Player>().transform;

		var miniMapCam = GameObject.FindGameObjectWithTag("MiniMapCamera").GetComponent<Camera>();
		// An orthographic size of half the view height gives UI units per world unit. For example,
		// a map 200 wide with size 50 gives 200 / 50 * 0.5 = 2.
		mapScale = Map.sizeDelta.x / miniMapCam.orthographicSize * 0.5f;
	}

	public GameObject CreateIndicator(Vector3 worldPos, bool isZone)
	{
		var obj = Instantiate(isZone ? PickupZoneIndicatorPrefab : PickupIndicatorPrefab);
		obj.transform.localPosition = new Vector2(worldPos.x * mapScale, worldPos.z * mapScale);
		obj.transform.SetParent(Map.transform, false);

		return obj;
	}

	void Update()
	{
		var pos = player.position;
		// World x and z map to UI x and y, negated so the player stays at the map's centre.
		Map.localPosition = new Vector2(-pos.x * mapScale, -pos.z * mapScale);

		CarIndicator.eulerAngles = new Vector3(0.0f, 0.0f, -player.eulerAngles.y);
	}
}
