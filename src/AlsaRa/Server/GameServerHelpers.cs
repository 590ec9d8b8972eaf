/*
 * Static helpers for server-side code: logging through Unity's Debug.Log, turning grid cells into
 * world positions, index range checks for lists and arrays, and a check that treats data as
 * missing when reading its asset id throws.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace AlsaRa.Server
{
    public static class GameServerHelpers
    {
        public static void Log(string text)
        {
            Debug.Log(text);
        }

        /// <summary>
        /// Grid Y is negated, then the cell is projected so that a step in X moves twice as far
        /// sideways as up. Example: (2, 1) gives x 2 and y -1, so the result is (3 * 0.92, 1 *
        /// 0.46) = (2.76, 0.46).
        /// </summary>
        public static Vector2 GetGridCellWorldCoordinates(int gridX, int gridY)
        {
            float x = gridX;
            float y = -gridY;

            float xCoordinate = (x - y) * 0.92f;
            float yCoordinate = (x + y) * 0.46f;

            return new Vector2(xCoordinate, yCoordinate);
        }

        public static bool IsOutOfBounds(int index, IList array)
        {
            if (array.Count < 0 || index >= array.Count)
            {
                return true;
            }

            return false;
        }

        public static bool IsOutOfBounds(int index, Array array)
        {
            if (array.Length < 0 || index >= array.Length)
            {
                return true;
            }

            return false;
        }

        public static bool IsMonobehaviourDataClassNull(WorldObjectData data)
        {
            //null data has the Variable UniqueAssetId == 0, manual null check, since Monobehaviour classes *always* return false if compared to null.
            try
            {
                var nullCheckNumber = data.UniqueAssetId;
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
