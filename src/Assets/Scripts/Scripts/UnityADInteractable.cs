using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class UnityADInteractable : MonoBehaviour
{
    void OnEnable()
    {
      
    }
}
