/*
 * Lists the kinds of sign-in, account link and unlink as enum values, and declares a state enum
 * that has no values.
 */
namespace CalviVel.Unity.Auth
{
    public enum AuthenticationType
    {
        Silent,
        CustomId,
        UserPass,
        UserEmailPass,
        Facebook,
        Google,
        GameCenter,
        Steam,
        Kongregate,
        PSN,
        XboxLive,
        /// <summary>
        /// The entries from here to the end name link and unlink kinds, and UnlinkCustomId is the
        /// only unlink.
        /// </summary>
        LinkCustomId,
        LinkUserEmailPass,
        LinkFacebook,
        LinkGoogle,
        LinkGameCenter,
        LinkSteam,
        LinkKongregate,
        UnlinkCustomId
    }

    public enum AutheticationState { }
}
