/*
 * Concrete keep-alive behaviour; needs a QCARBehaviour on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{
}
