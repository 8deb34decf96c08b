/*
 * Holds one Data value made of a version and a description string.
 */
using UnityEngine;

public class ManagerData
{
    public struct Data
    {
        public string version;
        public string description;
    }

    public Data info;
}
