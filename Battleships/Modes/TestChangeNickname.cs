/*
 * Two seconds after the scene starts, builds a ChangeNicknameRender from the prefab, opens it with
 * oldNickname and logs the string its callback receives.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battleships.Modes
{
    public class TestChangeNickname : MonoBehaviour
    {
        public GameObject prefab;
        public string oldNickname;

        ChangeNicknameRender screen;
        System.Collections.IEnumerator Start()
        {
            yield return new WaitForSeconds(2);
            screen = new ChangeNicknameRender(prefab);
            screen.Open(oldNickname, (s) =>
            {
                UnityEngine.Debug.Log(s);
            });
        }
    }
}
