/*
 * Empty MonoBehaviour; attaching it adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class TODO : MonoBehaviour
{
}
