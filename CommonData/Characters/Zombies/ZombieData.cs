/*
 * Unity component holding zombie tuning as plain fields. It sets health, a minimum and maximum
 * speed, agility, turn speed, a pathfinding reaction delay in seconds, head and spine hit
 * coefficients, attack damage, critical hit chance and the interval between attacks. It also sets
 * how far the zombie senses a player and how far it passes that detection on, in meters, whether
 * it can climb up or drop down, and how much money it drops. Nothing here applies the values.
 */
using System;
using RTS;
using UnityEngine;

namespace Common.Data.Characters.Zombies
{
    [Serializable]
    public class ZombieData : MonoBehaviour, IRtsItem
    {
        [FieldComment(Name = "Здоровье")]
        public float health = 100;

        [FieldComment(Name = "Скорость минимальная")]
        public float speedMin = 3;

        [FieldComment(Name = "Скорость максимальная")]
        public float speedMax = 4;

        [FieldComment(Name = "Ловкость")]
        public float agility = 1;

        [FieldComment(Name = "Угловая скорость")]
        public float angleSpeed = 1;

        [FieldComment(Name = "Реакция, [c]")]
        public float pathfindingDelay = 0.1f;

        [FieldComment(Name = "Коэффициент усиления урона при попадании в голову")]
        public float headShotCoeff = 10;

        [FieldComment(Name = "Коэффициент усиления урона при попадании в спину")]
        public float spineHitCoeff = 5;

        [FieldComment(Name = "Урон")]
        public float damage = 25;

        /// <summary>
        /// This is a fraction, not a percent: 0.25 means about one attack in four on average.
        /// </summary>
        [FieldComment(Name = "Вероятность нанести критический урон [Проценты 0-1]")]
        public float criticalDamageChance = 0.25f;

        [FieldComment(Name = "Интервал аттаки, [с]")]
        public float attackDelay = 2;

        [FieldComment(Name = "растояние на котором зомби чувствует игрока, [м]")]
        public float feelingDistance = 100;

        [FieldComment(Name = "растояние передачи сообщения о обнаруженном игроке, [м]")]
        public float sendMessageDistance = 10;

        [FieldComment(Name = "Способность залазить на препятствия")]
        public bool canJumpUp = true;

        [FieldComment(Name = "Способность спрыгивать вниз")]
        public bool canJumpDown = true;

        [FieldComment(Name = "Деньги выпадающие из зомби")]
        public float money = 10;
    }
}
