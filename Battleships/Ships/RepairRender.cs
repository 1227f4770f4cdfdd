/*
 * Draws repair links as one LineRenderer per repaired ship id, cloned from a hidden template line,
 * and toggles a circle marking the repair zone. RepairRenderSettings supplies both templates from
 * the model the renderer is built on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Battleships.Ships
{
    public class RepairRenderSettings : MonoBehaviour
    {
        public GameObject line;
        public GameObject circle;
    }
    
    public class RepairRender
    {
        public Dictionary<int, LineRenderer>            lines  = new Dictionary<int, LineRenderer>();

        RepairRenderSettings        settings;

        /// <summary>
        /// Both templates are hidden at once; the line is only ever used as a source for clones.
        /// </summary>
        public RepairRender(GameObject model)
        {
            settings       = model.GetComponent<RepairRenderSettings>();
            settings.circle.gameObject.SetActive(false);
            settings.line.gameObject.SetActive(false);
        }
        
        public void Destroy()
        {
            foreach (var entity in lines)
            {
                Object.Destroy(entity.Value.gameObject);
            }
            lines.Clear();
            HideRepairZone();
        }
        
        /// <summary>
        /// Moves an existing line's endpoints; ids without a line are ignored.
        /// </summary>
        public void UpdateRepair(int id, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2)
        {
            if (lines.ContainsKey(id))
            {
                var line = lines[id];
                line.SetPositions(new [] { p1, p2,});
            }
        }
        
        /// <summary>
        /// For a new id only the line is created, under the settings object; its endpoints are set
        /// by the next ShowRepairShip or UpdateRepair call for that id.
        /// </summary>
        public void ShowRepairShip(int id, UnityEngine.Vector3 p1, UnityEngine.Vector3 p2)
        {
            if (lines.ContainsKey(id))
            {
                var line = lines[id];
                line.SetPositions(new [] { p1, p2,});
            }
            else
            {
                var div = GameObject.Instantiate(settings.line, settings.transform);
                div.SetActive(true);
                lines.Add(id, div.GetComponent<LineRenderer>() );
            }
        }
        
        /// <summary>
        /// Destroys the id's line and forgets it, so a later ShowRepairShip creates a fresh one;
        /// unknown ids are ignored.
        /// </summary>
        public void HideRepairShip(int id)
        {
            if (lines.ContainsKey(id))
            {
                var line = lines[id];
                
                Object.Destroy(line.gameObject);

                lines.Remove(id);
            }
           
        }
        
        public void ShowRepairZone()
        {
            settings.circle.SetActive(true);
        }
        /// <summary>
        /// Guarded so Destroy can call it when the settings component is missing or already
        /// destroyed.
        /// </summary>
        public void HideRepairZone()
        {
            if (settings == null)
            {
                return;
            }
            settings.circle.SetActive(false);
        }
    }
}
