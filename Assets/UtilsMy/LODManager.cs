/*
 * Gives static helpers that sort meshes by name. A name is split on '_' and its last segment is
 * treated as the LOD suffix.
 */
using System;
using UnityEngine;

namespace UtilsMy
{
    [ExecuteInEditMode]
    public class LODManager : MonoBehaviour
    {
        
        public static bool IsMeshLOD(string nameGO)
        {
            string[] arr = nameGO.Split('_');
            // A name with no '_' has no suffix, so it is not an LOD mesh.
            if (arr.Length <= 1)
            {
                return false;
            }
            
            string strLOD = arr[arr.Length - 1];
            // Suffixes shorter than three characters are rejected first, because Substring(0, 3)
            // would throw on them.
            if (strLOD.Length < 3)
                return false;
            // For example, "Hull_LOD1" gives "LOD1", whose prefix "LOD" passes.
            if (strLOD.Substring(0, 3) != "LOD" && strLOD.Substring(0, 3) != "CLO")
                return false;
            return true;
        }

        public static bool IsMeshLOD0(string nameGO)
        {
            return nameGO.EndsWith("_LOD0");
        }

        public static bool IsMeshLOD1(string nameGO)
        {
            return nameGO.EndsWith("_LOD1");
        }

        public static bool IsMeshLOD2(string nameGO)
        {
            return nameGO.EndsWith("_LOD2");
        }

        public static bool IsMeshLOD3(string nameGO)
        {
            return nameGO.EndsWith("_LOD3");
        }

        public static MeshFilter GetMeshLOD0(GameObject go)
        {
            int countChild = go.transform.GetChildCount();

            MeshFilter result = null;

            for (int i = 0; i < countChild; i++)
            {
                Transform child = go.transform.GetChild(i);
                // Returns the MeshFilter of the first child whose name has any LOD or CLO suffix,
                // or null if no child matches.
                if (IsMeshLOD(child.name))
                {
                    return child.gameObject.GetComponent<MeshFilter>();                
                }
            }
            return result;
        }



        public static string GetNameObject(string nameGO)
        {
            string[] arr = nameGO.Split('_');
            // return without LOD part
            string result = nameGO.Replace(arr[arr.Length - 1],string.Empty).TrimEnd('_');
            return result;
        }
        

    }
}
