/*
 * Scene component exposing the three config assets. Awake publishes this instance through the
 * static Instance.
 */
using UnityEngine;

public class ConfigList : MonoBehaviour
{
    public static ConfigList Instance;

    public CardConfig cardConfig;

    public BoxInfoConfig BoxInfoConfig;

    public TankeConfig TankeConfig;

    void Awake()
    {
        Instance = this;
    }

    private void OnDisable()
    {
    }
}
