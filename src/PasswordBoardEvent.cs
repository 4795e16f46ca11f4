/// <summary>
/// The digit of PasswordBoard that one event turns.
/// </summary>
public enum PasswordBoardEvent {
	CHANGE_THOUSAND,
	CHANGE_HUNDRED,
	CHANGE_TEN,
	CHANGE_ONE,
}
