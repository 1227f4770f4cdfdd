/*
 * Gives an occupation ship's captain a forward ray view that stops the engine when something is
 * close ahead. The constructor wires the view's hit callback to the stop action. Activate fires
 * the start action and then enables the view, while Deactivate only switches the view off. Dispose
 * only drops references; Destroy stops the look task and the view.
 */
namespace Battleships.Ships {
    using System;
    using System.Collections.Generic;
    using Modes;
    using Cannons;
    using UnityEngine;
    using TaskManager;
    using UnityEngine.UI;

    public class CapitanOccupation : IDisposable {
        Transform tr;
        private Task lookEnemy;

        private Side side;
        CapitanOccupationData data;
        ViewRayArea view;
        event System.Action onStartEngine;
        event System.Action onStopEngine;

        public CapitanOccupation(
            GameObject model,
            CapitanOccupationData data,
            System.Action onStartEngine,
            System.Action onStopEngine) {
            tr = model.GetComponent<Transform>();

            this.onStartEngine = onStartEngine;
            this.onStopEngine = onStopEngine;

            this.data = data;
            // The view looks along the model's local forward axis. Each reported hit nearer than
            // distanceStopEngine fires the stop action: with 5, a hit at 3.2 stops the engine and
            // a hit at exactly 5 does not.
            view = new ViewRayArea(data.viewData, new ViewPoint(tr, Vector3.forward),
                                   x => {
                                       if (x.hitInfo.distance < data.distanceStopEngine) {
                                           onStopEngine?.Invoke();
                                       }
                                   });
        }

        public void Dispose() {
            this.tr = null;
            this.onStartEngine = null;
            this.onStopEngine = null;
            this.data = null;
            this.view = null;
        }

        public void Destroy() {
            lookEnemy?.Stop();
            view?.Destroy();
        }

        public void Activate(Side side) {
            this.side = side;
            // The engine is started before the view is enabled, so a stop caused by the view's
            // first hits comes after the start, not before it.
            onStartEngine?.Invoke();
            view.Activate(data.parts, null);
        }

        public void Deactivate() {
            view.Deactivate();
        }

        [Serializable]
        public class CapitanOccupationData {
            public float distanceStopEngine;
            public List<string> parts;
            public ViewRayArea.ViewRayAreaData viewData;
        }
    }
}
