/// <summary>
/// The achievements the game unlocks.
/// </summary>
public enum Achievement
{
    ALLSTARS_ACH,
    DEATHPIT_ACH,
    FAVORGODS_ACH,
    KILLROME_ACH,
    LION_ACH,
    MAXLEVEL_ACH,
    WINAFRIKA_ACH,
    WINGREECE_ACH,
    TOURNAMENT_WAVE5,
    TOURNAMENT_WAVE10,
    TOURNAMENT_MURMILLO_WIN,
    TOURNAMENT_RETIARIUS_WIN,
    TOURNAMENT_BESTIARIUS_WIN
}
