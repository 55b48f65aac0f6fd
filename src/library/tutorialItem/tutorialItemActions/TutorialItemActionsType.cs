namespace library.tutorialItem.tutorialItemActions
{
    /// <summary>
    /// The step kinds; the JSON "type" names them in camelCase (e.g. "openFog").
    /// </summary>
    public enum TutorialItemActionsType
    {
        OpenFog,
        MoveCamera,
        MoveCameraToHero,
        UseSkill,
        Move,
        Attack,
        Dialogue,
        Hide,
        Ani,
        Wait,
        Zoom,
        ShowHand,
        HideHand,
        ShowSwipe,
        EndMission,
        Arrow,
        Immortal,
        RunAutoPilot,
        Metagame
    }
}
