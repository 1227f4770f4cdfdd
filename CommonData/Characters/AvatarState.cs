/*
 * Serializable snapshot of one avatar at a tick: body and sight transforms, body move speed, owner
 * timing values, the selected weapon slot, nested action lists and weapon states. It has no
 * behavior, and both lists start empty rather than null.
 */
using System;
using System.Collections.Generic;
using Common.Data.Characters.Soldiers;
using Common.Data.Weapons;
using UnityEngine;

namespace Common.Data.Characters
{
    [Serializable]
    public class AvatarState
    {
        public int idSnapshot;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 sightPosition;
        public Quaternion cameraRotation;
        public float velocityMoveBody;

        public int tick;
        public double timeOwner;
        public double trueTimeOwner;
        public byte weaponSlot;

        public List<List<SolderAction>> actions = new List<List<SolderAction>>();
        public List<WeaponInfo> weapons = new List<WeaponInfo>();
    }
}
