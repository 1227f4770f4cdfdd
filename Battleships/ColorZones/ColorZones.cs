/*
 * Paints territory onto a texture shown on the field material. The pixels start split between the
 * two side colours, then each pass recolours pixels within a radius of each side's ships and
 * colonies. Positions are converted into zeroAxis local space, and their x and z are treated as 0
 * to 1 map coordinates. RadiusPixel turns a circle into row-major pixel indices, ChangeColor
 * writes those indices into the shared colors buffer, and Apply uploads the buffer to the texture.
 * Create must run first to fill the buffer. CalcZoneElementsAsync runs forever as a coroutine,
 * yielding after each object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.ColorZones
{
    public class ColorZones 
    {
        private Texture2D colorMap;

        private ColorZonesSettings settings;
        /// <summary>
        /// CPU copy of the texture in Unity's pixel order: rows from bottom to top, each row left
        /// to right, so index = row × sizeX + column.
        /// </summary>
        private Color32[] colors;
        private float sizePixelX;
        private float sizePixelY;
        public List<Transform> sideShip1;
        public List<Transform> sideShip2;
        public List<Transform> sideColony1;
        public List<Transform> sideColony2;

        private List<int> listPixelsSide1 = new List<int>();
        private List<int> listPixelsSide2 = new List<int>();
        private List<int> pixelsR = new List<int>();
        private Vector3[] PosSide1;
        private Vector3[] PosSide2;
        private Texture2D resultTex;
        private Rect rectGrab;
        private RenderTexture rt;

        public ColorZones(ColorZonesSettings settings)
        {
            this.settings = settings;

            this.colorMap = new Texture2D(settings.sizeX, settings.sizeY, TextureFormat.ARGB32, true);
            this.settings.field.material.SetTexture("_MainTex", colorMap);
            colors = this.colorMap.GetPixels32();
            // Width of one pixel in map units; a width of 256 gives about 0.0039.
            sizePixelX = 1f / colorMap.width;
            sizePixelY = 1f / colorMap.height;

            sideShip1 = new List<Transform>();
            sideShip2 = new List<Transform>();
            sideColony1 = new List<Transform>();
            sideColony2 = new List<Transform>();
        }


        #region Create

        public void Create()
        {
            int maxPixels = colors.Length;
            // With 256 × 128 = 32768 pixels and startDeriveColor01 = 0.25, the split is 8192.
            // Indices up to and including 8192 get side2 and the rest get side1, so side2 fills
            // the bottom 32 rows plus one pixel.
            float startColorSide2 = maxPixels * settings.startDeriveColor01;

            for (int i = 0; i < maxPixels; i++)
            {
                if (startColorSide2 < i)
                {
                    colors[i] = settings.side1;
                }
                else
                {
                    colors[i] = settings.side2;
                }
            }

            colorMap.SetPixels32(colors);
            colorMap.Apply();
        }
        #endregion
        
        #region Calc

        /// <summary>
        /// Synchronous pass that uses ships only, all with radiusShip. Pixels near side-one objects
        /// get the side2 colour, and pixels near side-two objects get side1.
        /// </summary>
        public void CalcZoneElements(Transform[] side1, Transform[] side2)
        {
            listPixelsSide1.Clear();
            listPixelsSide2.Clear();
            foreach (var o in side1)
            {
                Vector3 local = settings.zeroAxis.InverseTransformPoint(o.position);
              var dist =   RadiusPixel(new Vector2(local.x, local.z), settings.radiusShip , sizePixelX, sizePixelY);
              listPixelsSide1.AddRange(dist);
            }
            ChangeColor(listPixelsSide1, settings.side2);

            foreach (var o in side2)
            {
                Vector3 local = settings.zeroAxis.InverseTransformPoint(o.position);
                var dist = RadiusPixel(new Vector2(local.x, local.z), settings.radiusShip, sizePixelX, sizePixelY);
                listPixelsSide2.AddRange(dist);
            }
            ChangeColor(listPixelsSide2, settings.side1);

            Apply();
        }
        public IEnumerator CalcZoneElementsAsync()
        {
            while (true)
            {
                listPixelsSide1.Clear();
                listPixelsSide2.Clear();
                // Destroyed or missing transforms are dropped. Positions are captured once per
                // pass, so any movement made while the loop yields is only seen on the next pass.
                PosSide1 = sideShip1.FindAll(x => x != null)?.ConvertAll(x => x.position)?.ToArray();
                PosSide2 = sideShip2.FindAll(x => x != null)?.ConvertAll(x => x.position)?.ToArray();
               
                foreach (var p in PosSide1)
                {
                    Vector3 local = settings.zeroAxis.InverseTransformPoint(p);
                    var dist = RadiusPixel(new Vector2(local.x, local.z), settings.radiusShip, sizePixelX, sizePixelY);
                    listPixelsSide1.AddRange(dist);
                    yield return null;
                }

                PosSide1 = sideColony1.FindAll(x => x!= null)?.ConvertAll(x => x.position).ToArray();
                foreach (var p in PosSide1)
                {
                    Vector3 local = settings.zeroAxis.InverseTransformPoint(p);
                    var dist = RadiusPixel(new Vector2(local.x, local.z), settings.radiusColony, sizePixelX, sizePixelY);
                    listPixelsSide1.AddRange(dist);
                    yield return null;
                }
                // Side one is written before side two, so where the two zones overlap the pixel
                // ends with side two's paint, the side1 colour.
                ChangeColor(listPixelsSide1, settings.side2);

                foreach (var p in PosSide2)
                {
                    Vector3 local = settings.zeroAxis.InverseTransformPoint(p);
                    var dist = RadiusPixel(new Vector2(local.x, local.z), settings.radiusShip, sizePixelX, sizePixelY);
                    listPixelsSide2.AddRange(dist);
                    yield return null;

                }

                PosSide2 = sideColony2.FindAll(x => x != null)?.ConvertAll(x => x.position).ToArray();
                foreach (var p in PosSide2)
                {
                    Vector3 local = settings.zeroAxis.InverseTransformPoint(p);
                    var dist = RadiusPixel(new Vector2(local.x, local.z), settings.radiusColony, sizePixelX, sizePixelY);
                    listPixelsSide2.AddRange(dist);
                    yield return null;
                }
                ChangeColor(listPixelsSide2, settings.side1);

                // Skips the texture upload when there is nothing to paint. Pixels are never reset
                // to the initial split, so painted areas stay painted after objects leave.
                if (listPixelsSide1.Count > 0 || listPixelsSide2.Count > 0)
                {
                    Apply();
                }
                yield return null;
            }
        }
        #endregion

        #region Functional

        /// <summary>
        /// Duplicate indices are simply written again.
        /// </summary>
        public void ChangeColor(List<int> pixels, Color c)
        {
            foreach (var p in pixels)
            {
                colors[p] = c;
            }
        }

        public  void Apply()
        {
            colorMap.SetPixels32(colors);
            colorMap.Apply();
        }
       public  void Apply(List<int> pixels, Color c)
        {
            foreach (var p in pixels)
            {
                colors[p] = c;
            }
            colorMap.SetPixels32(colors);
            colorMap.Apply();
        }

        /// <summary>
        /// Returns the shared pixelsR list, which is cleared on every call, so callers must copy it
        /// (as AddRange does) before calling again.
        /// </summary>
        public List<int> RadiusPixel(Vector2 center01, float radius01, float sizePixelX, float sizePixelY)
        {
            pixelsR.Clear();
            center01 = new Vector2(center01.x , center01.y );

            // Scans the bounding square of the circle. With centre (0.5, 0.25), radius 0.02 and a
            // 256 × 128 map, the square starts at (0.48, 0.23) and spans 10.24 pixels wide and
            // 5.12 high. That gives 11 columns and 6 rows, starting at column 122 and row 29.
            Vector2 startPos = new Vector2(center01.x - (radius01), center01.y - (radius01));
            Vector2 diametr = new Vector2(radius01 * 2, radius01 * 2);
            Vector2 rectZone01 = new Vector2(startPos.x / sizePixelX , startPos.y / sizePixelY);
            float heightZone = diametr.y /sizePixelY;
            float widthZone = diametr.x / sizePixelX;
            Vector2 cur;

            for(int i = 0; i < heightZone; i++)
            {
                for (int j = 0; j < widthZone; j++)
                {
                    cur = new Vector2((startPos.x) + (j *sizePixelX), (startPos.y) + (i * sizePixelY));
                    float distance = Vector2.Distance(center01, cur);
                    // Only sample points strictly inside the radius are kept.
                    if (distance < radius01)
                    {
                      
                        // Row-major index: row * sizeX + column. FloorToInt rounds negative
                        // coordinates down, and cells off the map are skipped.
                        int row = Mathf.FloorToInt(rectZone01.y) + i;
                        int col = Mathf.FloorToInt(rectZone01.x) + j;
                        if (row < 0 || row >= settings.sizeY || col < 0 || col >= settings.sizeX)
                        {
                            continue;
                        }
                        int index = row * settings.sizeX + col;
                        pixelsR.Add(index);
                    }
                }
            }
            return pixelsR;
        }

        #endregion
    }
}
