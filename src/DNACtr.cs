using UnityEngine;

/// <summary>
/// Sits on the menu with NewUICtr and records which of the three DNA (mastery) panels is
/// shown, 1 to 3.
/// </summary>
public class DNACtr : MonoBehaviour
{
    public int count = 1;
}
