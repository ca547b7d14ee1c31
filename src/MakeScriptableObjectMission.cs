/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Networking;

public class MakeScriptableObjectMission : MonoBehaviour
{
}
