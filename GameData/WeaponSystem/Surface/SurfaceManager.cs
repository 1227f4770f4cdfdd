/*
 * Finds the surface type of a struck object. It checks for a SurfaceTypeComponent first, and
 * otherwise samples a surface texture at the hit's texture coordinates.
 */
using Helpers;
using StorageSystem;
using UnityEngine;
using Gamemaker.Patterns.Pool;
using Common.Data.Surface;

namespace WeaponSystem.Surface
{
    public class SurfaceManager
    {
        /// <summary>
        /// Метод возвращает тип поверхности объекта в точке попадания.
        /// </summary>
        /// <param name="go">объект</param>
        /// <param name="uv">текстурные координаты</param>
        /// <returns>тип поверхности</returns>
        public static SurfaceType GetObjectSurfaceType(GameObject go, Vector2 uv)
        {
            SurfaceTypeComponent tmp = go.GetComponent<SurfaceTypeComponent>();

            if (tmp != null)
            {
                return tmp.SurfaceType;
            }

            Renderer render = go.GetComponent<Renderer>();
            Texture2D tex = render != null && render.material != null && render.material.HasProperty("_SurfaceTex") ? render.material.GetTexture("_SurfaceTex") as Texture2D : null;
            if (tex != null)
            {
                // The UV is scaled to pixels and truncated, so uv (0.5, 0.25) on a 256x128 texture
                // reads pixel (128, 32). A red channel of 0.2 becomes type 51.
                int texUVx = (int)(tex.width * uv.x);
                int texUVy = (int)(tex.height * uv.y);
                return (SurfaceType)(int)((tex.GetPixel(texUVx, texUVy)).r * 255);
            }

            // When neither source is present, a fixed constant is returned.
            return (SurfaceType)(-10000);
        }
    }
}
