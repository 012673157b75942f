// Stand-in for the ad service: it shows no ad, and passes each interstitial request to the project's
// Windows Phone bridge, AdmobWP, when one is in the scene.
public class ShowAdmob {
	static ShowAdmob instance;

	public static ShowAdmob Instance {
		get {
			if (instance == null) {
				instance = new ShowAdmob ();
			}
			return instance;
		}
	}

	public void ShowInterstitial2 () {
		Request ();
	}

	public void ShowInterstitial (int value1, int value2) {
		Request ();
	}

	void Request () {
		if (AdmobWP.InStance) {
			AdmobWP.InStance.setAdmodInter (true);
		}
	}
}
