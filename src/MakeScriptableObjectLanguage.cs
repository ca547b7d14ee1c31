/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Xml.Serialization;
public class MakeScriptableObjectLanguage : MonoBehaviour
{
}
