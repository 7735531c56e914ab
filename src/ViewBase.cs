/*
 * Empty generic base for views; it adds nothing to MonoBehaviour.
 */
using UnityEngine;

public class ViewBase<T> : MonoBehaviour
{
}
