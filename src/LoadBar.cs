/*
 * Drives a radial Image fill that sweeps up to full and back to empty once per production cycle,
 * paying the linked stand through StandScript1.putGanancia at the end of each down sweep.
 * velocidadCalculate sets the cycle length. setCircleFillAmount replays the offline seconds to
 * place the fill and starts loadonStart. After that, load runs one cycle at a time and is
 * restarted from Update through the cambio flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadBar : MonoBehaviour {

	private Image CircularLoad;

	public float timeInitial;

	private int indice;
	public int indiceCambio;

	/// <summary>
	/// Set when load finishes a cycle, so that Update starts the next one.
	/// </summary>
	public bool cambio;
	/// <summary>
	/// Seconds per half sweep, set by velocidadCalculate and never below 0.35 there.
	/// </summary>
	private float time;
	public GameObject stand;

	// Use this for initialization
	void Start () {
		CircularLoad = GetComponent<Image> ();
	}

 	public bool getClockside()
	{
		return CircularLoad.fillClockwise;
	}

	public float getCircleFillAmount() { return CircularLoad.fillAmount; }

	void OnApplicationPause( bool pauseStatus )
	{
		if( pauseStatus == true ){
			// Stops the running cycle and clears cambio, so nothing restarts until
			// setCircleFillAmount runs again.
			StopAllCoroutines();
			cambio = false;
		}
	}

	/// <summary>
	/// Expects time to have been set by velocidadCalculate, since each simulated step moves the
	/// fill by 0.02 / time.
	/// </summary>
	public void setCircleFillAmount( float fillAmount, bool Clockside )
	{
		CircularLoad = GetComponent<Image>();
		CircularLoad.fillAmount = fillAmount;
		CircularLoad.fillClockwise = Clockside;

		double timeDif = 0f;
		float timeAux = fillAmount;

		// Each simulated step stands for 0.02 seconds of Globals.difSeconds.
		while ( timeDif < Globals.difSeconds ) {
			
			if( CircularLoad.fillClockwise ){

				for( float i = CircularLoad.fillAmount; i <= 1; i+= 0.02f / time){

					if( timeDif < Globals.difSeconds ){
						timeAux = i;
						timeDif += 0.02f;
					}
					else { break; }
				}

				// A pass that ran to the end leaves the fill there, and reversing at 0.97 or 0.03
				// is what lets the while loop alternate directions across several cycles.
				if( timeDif < Globals.difSeconds ) { CircularLoad.fillAmount = 1; }
				if( CircularLoad.fillAmount >= 0.97f ) { 
					CircularLoad.fillClockwise = false; 
				}

			}else{

				for( float i = CircularLoad.fillAmount; i >= 0f; i-= 0.02f / time ){

					if( timeDif < Globals.difSeconds ){ 
						timeAux = i;
						timeDif += 0.02f;
					}
					else { break; }
				}

				if( timeDif < Globals.difSeconds ) { CircularLoad.fillAmount = 0; }
				if( CircularLoad.fillAmount <= 0.03f ) {
					CircularLoad.fillClockwise = true ;
				}
			}
		}

		// The fill resumes from the last simulated position.
		CircularLoad.fillAmount = timeAux;

		StopAllCoroutines();
		StartCoroutine( loadonStart());

	}

	/// <summary>
	/// Shortens time by 0.32 * cant[0] / indiceCambio for each index level in cant[1], decrementing
	/// the caller's cant[1]. Example: timeInitial 3, indiceCambio 10 and cant [25, 1] give 3 - 0.8
	/// - 0.8 = 1.4.
	/// </summary>
	public void velocidadCalculate(double [] cant)
	{

		time = timeInitial;
		
		while( cant[1] > 0){

			if( cant[0] > (indiceCambio) && ( cant[1]-1 ) >= 0 ){

				if( ( time - (0.32f * (float)(cant[0]/indiceCambio)) ) >= 0.35f ) {
					time -= (0.32f * (float)(cant[0]/indiceCambio));
					cant[1]--;
				}else { time = 0.35f; break; }

			}else{
				
				if( cant[0] > indiceCambio){		
					if( (time- (0.32f * (float)(cant[0]/indiceCambio))) >= 0.35f ){
						time -= ( (0.32f * (float)(cant[0]/indiceCambio)) );
					}else { time = 0.35f; }
				} 
				return;
			}
			
		}
			
			if( cant[0] > indiceCambio){		

				if( (time- (0.32f * (float)(cant[0]/indiceCambio))) >= 0.35f ){
				time -=  (0.32f * (float)(cant[0]/indiceCambio)) ;
				}else { time = 0.35f; }

		}

	}
	
	/// <summary>
	/// Finishes the partial cycle from the restored fill, pays the stand, then hands over to load.
	/// </summary>
	IEnumerator loadonStart() {
		StopCoroutine( load() );

		float i = CircularLoad.fillAmount;

		if( CircularLoad.fillClockwise ){

		while ( i < 1){
			
			// Each fixed step adds 0.02 / time, so at a 0.02 s fixed step a sweep lasts time
			// seconds.
			yield return new WaitForFixedUpdate();

			i += 0.02f / time;
			CircularLoad.fillAmount = i;
		}
			CircularLoad.fillClockwise = false;
		CircularLoad.fillAmount = 1;

		 
		i = 1;

		while ( i > 0){

			yield return new WaitForFixedUpdate();

			i -= 0.02f  / time;
			CircularLoad.fillAmount = i;
		}
		
		stand.GetComponent<StandScript1> ().putGanancia( time );
		
		CircularLoad.fillAmount = 0f;

		}else{
			
			while ( i > 0){
				
				yield return new WaitForFixedUpdate();
				
				i -= 0.02f  / time;
				CircularLoad.fillAmount = i;
			}
			
			stand.GetComponent<StandScript1> ().putGanancia( time );
			
			CircularLoad.fillAmount = 0;

		}
		
		StopCoroutine( loadonStart() );

		StartCoroutine( load() );
		
	}
	
	/// <summary>
	/// Runs exactly one full cycle: fill up, drain, then pay the stand.
	/// </summary>
	IEnumerator load() {

		StopCoroutine( loadonStart() );
		
		CircularLoad.fillClockwise = true;
		float i = 0f;
		
		while (i < 1) {
			        
			yield return new WaitForFixedUpdate();

			i += 0.02f / time;
			CircularLoad.fillAmount = i;
		}
		
		
		
		i = 1;
		CircularLoad.fillClockwise = false;
		
		
		
		CircularLoad.fillAmount = 1;
		
		while ( i > 0){
			
			yield return new WaitForFixedUpdate();

			i -= 0.02f / time;
			CircularLoad.fillAmount = i;
		}
		
		stand.GetComponent<StandScript1> ().putGanancia( time );
		
		CircularLoad.fillAmount = 0;
		
		cambio = true;
		 
		StopCoroutine( load() );
		
	}

	void Update(){

		// Clears the flag first, so only one load starts per finished cycle.
		if( cambio ){

			cambio = false;
		StartCoroutine( load() );
		}

	}
	
}
