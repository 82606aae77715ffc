namespace BombarderoLoco
{
    /// <summary>
    /// The screens of the game; GameInterface.status holds the current one.
    /// </summary>
    public enum Estados
    {
        Menu,
        Nivel,
        Instrucciones,
        TopScore,
        Fin,
        SettingScore,
        EnJuego,
        Muerto
    }
}
