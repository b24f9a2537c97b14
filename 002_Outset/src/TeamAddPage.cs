using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Page shown from the team-add entry; it adds no behaviour to PageBase yet.
/// </summary>
public class TeamAddPage : PageBase
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Kept as an override so page-specific setup can go after base.Init has stored the options.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init(options);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
