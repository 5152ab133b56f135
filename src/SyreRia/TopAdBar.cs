/*
 * An empty MonoBehaviour whose virtual Awake can be overridden by subclasses.
 */
using UnityEngine;
 
namespace SyreRia
{
public class TopAdBar : MonoBehaviour
{
    protected virtual void Awake() { }
}
}
