/*
 * Draws a top-down radar around the player's ship. Each registered object gets a blip or waypoint
 * sprite as a child, and every frame that sprite is repositioned from the object's position
 * relative to the player. The horizontal plane maps to the radar's x and y, and distance is
 * squeezed in two bands into a ring between a dead zone and the outer edge. Combatant blips
 * rebuild their sprite name each frame from affinity, capital-ship status and targeting. Callers
 * add and remove entries through RegisterObject and UnregisterObject, and ChangeShip switches the
 * reference ship.
 */
using UnityEngine;
using System.Collections.Generic;
using PS.Utils;

public class Radar : MonoBehaviour
{
    /// <summary>
    /// Links a tracked world transform to its radar child and that child's sprite.
    /// </summary>
    private class RadarObject
    {
        public Transform gameObj;
        public Transform radarObj;
        public UISprite radarSprite;
    }

    private GameObject blipPrefab = null;
    private GameObject waypointPrefab = null;
    private Transform rotatingLine = null;
    private float lineRotation = 0;
    private List<RadarObject> objects;
    private Transform playerTransform;

    /// <summary>
    /// Radii are in radar GUI units, ranges in world units. World 0–250 maps to radius 13–47, world
    /// 250–700 to 47–70, and anything farther to 70.
    /// </summary>
    private float guiElementRadiusOuter = 70;
    private float guiElementRadiusInner = 47;
    private float guiElementRadiusDeadZone = 13;
    private float outerRange = 700;
    private float innerRange = 250;

    /// <summary>
    /// A null ship is ignored, so the previous reference ship stays.
    /// </summary>
    public void ChangeShip(BaseFighter newShip)
    {
        if (newShip != null)
        {
            this.playerTransform = newShip.transform;
        }
    }

    void Awake()
    {
        blipPrefab = Resources.Load("InGameGUI/Radar/RadarBlip") as GameObject;
        waypointPrefab = Resources.Load("InGameGUI/Radar/RadarWaypoint") as GameObject;
        objects = new List<RadarObject>();
        playerTransform = MainGame.Instance.Player.transform;
        rotatingLine = transform.Find("RotatingLine");
    }

    void OnEnable()
    {
    }

    void Update()
    {
        // The sweep line turns 110 degrees per second and wraps at 360.
        lineRotation += GlobalTime.smoothDeltaTime * 110;
        lineRotation %= 360;
        if (rotatingLine != null)
        {
            rotatingLine.localEulerAngles = new Vector3(0, 0, -lineRotation);
        }

        foreach (RadarObject ro in objects)
        {
            UpdateRadarObject(ro);
        }
    }

    /// <summary>
    /// Matches entries by transform, so every entry for this object is recolored.
    /// </summary>
    public void UpdateColorForObject(Combatant obj)
    {
        foreach (RadarObject ro in objects)
        {
            if (ro.gameObj == obj.transform)
            {
                ro.radarSprite.color = obj.GetGUIColor();
            }
        }
    }

    public void RegisterObject(ActiveObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // Combatants get a blip unless they are turrets, but EnemyTurretPlatform is let through.
        // The player's own ship is skipped. Nothing checks for an existing entry, so registering
        // the same object twice adds a second blip.
        if (obj.mainBehaviour is Combatant)
        {
            if (!(obj.mainBehaviour is Turret) || obj.mainBehaviour is EnemyTurretPlatform)
            {
                if (obj.mainBehaviour.transform == playerTransform)
                    return;
                RadarObject ro = new RadarObject();

                GameObject newBlip = Instantiate(blipPrefab) as GameObject;
                // Reparenting in Unity keeps the world scale by changing the local scale, so the
                // prefab's local scale is saved and put back.
                var originalScale = newBlip.transform.localScale;
                newBlip.transform.parent = transform;
                newBlip.transform.localScale = originalScale;
                ro.gameObj = obj.mainBehaviour.transform;
                ro.radarObj = newBlip.transform;
                ro.radarSprite = newBlip.GetComponent<UISprite>();

                UpdateRadarObject(ro);
                objects.Add(ro);
                // The blip is placed first, then tinted with the combatant's GUI color.
                ro.radarSprite.color = (obj.mainBehaviour as Combatant).GetGUIColor();
            }
        }

        // Waypoints get the waypoint prefab. Their color is not set here, and UpdateRadarObject
        // leaves their sprite name alone.
        if (obj.mainBehaviour is Waypoint)
        {
            RadarObject ro = new RadarObject();

            GameObject newWp = Instantiate(waypointPrefab) as GameObject;
            var originalScale = newWp.transform.localScale;
            newWp.transform.parent = transform;
            newWp.transform.localScale = originalScale;
            ro.gameObj = obj.mainBehaviour.transform;
            ro.radarObj = newWp.transform;
            ro.radarSprite = newWp.GetComponent<UISprite>();

            UpdateRadarObject(ro);
            objects.Add(ro);
        }
    }

    /// <summary>
    /// Does nothing while the player or the tracked object is gone, so the blip stays where it was
    /// until it is unregistered.
    /// </summary>
    private void UpdateRadarObject(RadarObject ro)
    {
        if (playerTransform == null || ro.gameObj == null)
        {
            return;
        }

        Vector3 relativePosition = playerTransform.InverseTransformPoint(ro.gameObj.position);
        // The player's local forward axis (z) becomes radar up, and height is dropped.
        relativePosition.y = relativePosition.z;
        relativePosition.z = 0;
        float distance = relativePosition.magnitude;

        // For example, world distance 125 gives 0.5 × 34 + 13 = 30, distance 475 gives 0.5 × 23 +
        // 47 = 58.5, and distance 1000 gives 70.
        if (distance <= innerRange)
        {
            distance = (distance / innerRange) * (guiElementRadiusInner - guiElementRadiusDeadZone) + guiElementRadiusDeadZone;
        }
        else if (distance <= outerRange)
        {
            distance = ((distance - innerRange) / (outerRange - innerRange)) * (guiElementRadiusOuter - guiElementRadiusInner) + guiElementRadiusInner;
        }
        else
        {
            distance = guiElementRadiusOuter;
        }

        // Unity's Normalize gives a zero vector for a near-zero length, so an object directly
        // above or below the player sits at the center.
        relativePosition.Normalize();
        relativePosition *= distance;

        ro.radarObj.localPosition = relativePosition;

        Combatant target = MainGame.Instance.InGameGUI.targetingScreen.Target;
        if (ro.gameObj.GetComponent<Waypoint>() == null)
        {
            // Builds names such as "RadarBlipEnemyCapitalTargeted", so the atlas needs every
            // combination that can occur. Each non-waypoint tracked object must have a Combatant
            // component, because its affinity is read.
            string newSprite = "RadarBlip";
            if (ro.gameObj.GetComponent<Combatant>().affinity == Affinity.HOSTILE)
            {
                newSprite += "Enemy";
            }
            else
            {
                newSprite += "Friendly";
            }
            if (ro.gameObj.GetComponent<BaseShip>() != null && ro.gameObj.GetComponent<BaseShip>().IsCapitalShip())
            {
                newSprite += "Capital";
            }
            if (target != null && ro.gameObj == target.transform)
            {
                newSprite += "Targeted";
            }
            // The sprite name is assigned only when it changes.
            if (newSprite != ro.radarSprite.spriteName)
            {
                ro.radarSprite.spriteName = newSprite;
            }
        }
    }

    /// <summary>
    /// Removes every entry tracking this object and destroys its radar child. The --i after
    /// RemoveAt makes the loop check the entry that moved into the freed index.
    /// </summary>
    public void UnregisterObject(ActiveObject obj)
    {
        if (obj == null)
        {
            return;
        }

        if (!(obj.mainBehaviour is Combatant) && !(obj.mainBehaviour is Waypoint))
        {
            return;
        }

        for (int i = 0; i < objects.Count; i++)
        {
            RadarObject ro = objects[i];
            if (ro.gameObj == obj.mainBehaviour.gameObject.transform)
            {
                Logger.Log("Removing radar object");
                objects.RemoveAt(i);
                --i;
                if (ro.radarObj != null)
                {
                    Destroy(ro.radarObj.gameObject);
                }
            }
        }
    }
}
