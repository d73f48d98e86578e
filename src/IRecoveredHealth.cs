/*
 * Declares a plain class whose only member is a private, empty method.
 */
using UnityEngine;

public class IRecoveredHealth
{
    private void HealthRecovered()
    {

    }
}
