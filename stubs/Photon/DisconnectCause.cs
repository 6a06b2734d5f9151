// Stand-in for Photon PUN (DisconnectCause): why a connection to the Photon servers failed or ended.
public enum DisconnectCause
{
	DisconnectByServerTimeout,
	DisconnectByClientTimeout,
	MaxCcuReached,
	AuthenticationTicketExpired
}
