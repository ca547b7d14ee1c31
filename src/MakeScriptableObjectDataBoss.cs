/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Xml.Serialization;
using UnityEngine.UI;

public class MakeScriptableObjectDataBoss : MonoBehaviour
{
}
