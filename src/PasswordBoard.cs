/*
 * Holds a four-digit code, one field per digit, stepped one digit per DoEvent call; whenever the
 * digits spell correctPassword the board fires its events.
 */
using UnityEngine;

public class PasswordBoard : MonoBehaviour {
	public int correctPassword;

	public SS.EventArray doEvent;

	int thousand = 0;
	int hundred = 0;
	int ten = 0;
	int one = 0;

    bool isPassed = false;

	public void DoEvent(PasswordBoardEvent passwordBoardEvent) {
        if (isPassed == true)
        {
            return;
        }

		switch (passwordBoardEvent) {
		case PasswordBoardEvent.CHANGE_THOUSAND:
			// Each digit cycles 0 to 9 and then back to 0.
			thousand = (thousand == 9 ? 0 : thousand + 1);
			break;
		case PasswordBoardEvent.CHANGE_HUNDRED:
			hundred = (hundred == 9 ? 0 : hundred + 1);
			break;
		case PasswordBoardEvent.CHANGE_TEN:
			ten = (ten == 9 ? 0 : ten + 1);
			break;
		case PasswordBoardEvent.CHANGE_ONE:
			one = (one == 9 ? 0 : one + 1);
			break;
		}
		
		// Digits read as a decimal number, e.g. 4, 0, 7, 2 gives 4072, so a correctPassword
		// outside 0 to 9999 never matches.
		if(correctPassword == thousand * 1000 + hundred * 100 + ten * 10 + one) {
			doEvent.Broadcast(this);
		}
	}
}
