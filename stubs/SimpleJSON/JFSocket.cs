/*
 * Stands in for JFSocket, a socket client. The game only declares a field of this type
 * (Server_Miririo.mJFsocket) and never uses it, so it is an empty class.
 */
public class JFSocket
{
}
