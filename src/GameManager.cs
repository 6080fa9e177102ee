/*
 * Keeps an idle game's money and progress in static fields, where each amount is a value plus an
 * index that counts powers of one million. For example, 2.5 at index 1 means 2.5 million, and the
 * notacion table turns the index into a word. Awake loads everything from PlayerPrefs, Start then
 * credits offline earnings through getTime, and SaveAll writes it all back on pause or quit along
 * with the current time, which getTime later subtracts. putDinero and getDinero add and spend
 * amounts, carrying or borrowing between indexes, and both refresh the money label through
 * DineroinText.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Shared state that the other scripts access statically. Money pairs store a value and its
/// million-power index.
/// </summary>
public class Globals : MonoBehaviour
{
	/// <summary>
	/// Slot 0 is the value and slot 1 the index of all money earned; putinAllDinero adds to it
	/// whenever putDinero runs with addGanancia.
	/// </summary>
	public static double[] allDinero = new double[2];
	/// <summary>
	/// Five entries for each of five stands; getTime reads entry i * 5 + x as a percent bonus for
	/// stand i.
	/// </summary>
	public static float[] porcentajeGanancia = new float[25];
	/// <summary>
	/// Seconds per production cycle of each stand; getTime multiplies offline gains by the whole
	/// cycles that fit in the elapsed time.
	/// </summary>
	public static float[] timeStand = new float[5];
	public static int[] nivelesUp = new int[25];
	/// <summary>
	/// Owned count per stand. A zero in slot 0 is what Awake treats as a new game.
	/// </summary>
	public static double[] cantidadinStand = new double[6];
	public static double[] indice_cantidadinStand = new double[6];
	public static bool[] buttonsMapa = new bool[20];
	public static float ganancia = 1f;
	public static int estrellas = 0;
	public static float [] circleFilter = new float[5];
	public static bool [] circleFiltre_Clockside = new bool[5];
	public static double Dinero;
	/// <summary>
	/// Million-power index paired with Dinero; 0 means plain units.
	/// </summary>
	public static double indice_Dinero;
	public static double timeAdd;
	public static bool addTimeON;
	/// <summary>
	/// Seconds between the last save and the latest getTime call; LoadBar replays this span to
	/// place its fill.
	/// </summary>
	public static double difSeconds;
	/// <summary>
	/// 0 leaves sound on; any other value mutes both sources in Start.
	/// </summary>
	public static int audio = 0;

	public static int onUpgrad = 0;
	public static int onclickUnlockMapa = -1;
}
public class GameManager : MonoBehaviour {

	public GameObject startS;
	public Text dinero_text, notacion_text, time_Text, Notacion_time_Text;
	public GameObject timeMenu;
	public GameObject [] tutorial;
	public GameObject [] estrellas;
	private Up_StandScript Up_Stand;

	//Tiempo
	private DateTime currentDate;
	private DateTime oldDate;

	//Audio
	private AudioSource audioS;

	/// <summary>
	/// Indexed by the money index: entry 0 is blank for amounts under a million, and the 14 entries
	/// cover indexes 0 to 13.
	/// </summary>
	private string [] notacion 	= new string[]{ " ", "Million", "Billion", "Trillion", "Quadrillion", "Quintillon", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion", 
														"Undecillion", "Duodecillion", "Tredecillion" };


	void OnApplicationQuit()
	{
		SaveAll();
	}
	void OnApplicationPause( bool pauseStatus ){
		if( pauseStatus == true ){
			SaveAll();
		}else{
			// Skips the first second after load, when Start has already credited offline gains.
			if(Time.timeSinceLevelLoad > 1f){ getTime(); }
		}
	}

	/// <summary>
	/// Places a copy of startS under the Canvas at its centre with unit scale; Awake calls it one
	/// second after starting a new game.
	/// </summary>
	void inicio()
	{
		GameObject aux = Instantiate(startS);
		aux.transform.SetParent(GameObject.Find("Canvas").transform);
		aux.transform.localPosition = Vector3.zero;
		aux.transform.localScale = new Vector3(1,1,1);
	}

	void Awake()
	{
		LoadAll();
		// A new game gets starting money only if none was saved, shows both tutorial objects and
		// opens startS a second later; otherwise the tutorial objects are destroyed.
		if( Globals.cantidadinStand[0] == 0 ){

			if( Globals.Dinero == 0){
				putDinero( 9.363636936E9, 0, true );
			}else{
				DineroinText( Globals.Dinero, Globals.indice_Dinero );
			}

			tutorial[0].SetActive(true);
			tutorial[1].SetActive(true);
			Invoke("inicio", 1f);
		}else{

			Destroy( tutorial[0] );
			Destroy( tutorial[1] );
			DineroinText( Globals.Dinero, Globals.indice_Dinero );
		}

	}

	public void closeTimeMenu() { timeMenu.SetActive(false); }

	//Pasar de un número largo a un número reducido
	private string putinText( double v )
	{
		string texto = string.Empty;

		if( v >= 1000 ){
			texto = ((int)v/1000).ToString() + "," + ((int)v).ToString("#.#").Substring( ((int)v).ToString("#.#").Length-3 , 3) + "." + ((int)(( v - (int)v) * 100)).ToString("00");
		}else{ texto = v.ToString("#.#"); }

		return texto;
	}

	//Sacar la ganancia autoimatica.
	private double [] insertMoneyAcc(double valor, double indice, double [] Gvalor)
	{

			if( indice == Gvalor[1] ){
				if ( Gvalor[0] + valor >= 1000000) {
					Gvalor[0] = ( Gvalor[0] + valor) / (1000000);
					Gvalor[1]++;
				}else{ Gvalor[0] = ( Gvalor[0] + valor); }
			}else if( indice < Gvalor[1] ){

				for ( double i = Gvalor[1]; i > indice; i-- ) {
					valor = valor / 1000000;
				}

				Gvalor[0] += valor;

			}else if( indice > Gvalor[1] ){

				double value = Gvalor[0];

				for ( double i = Gvalor[1]; i < indice; i++ ) {
					value /= 1000000;
				}

				Gvalor[0] = valor + value;
				Gvalor[1] = indice;
			}
		return Gvalor;
	}

	/// <summary>
	/// Base income per stand; any number outside 0 to 4 yields 0.
	/// </summary>
	private double basePrice( int i )
	{
		switch( i ){
		case 0: return 50;
		case 1: return 500;
		case 2: return 3000;
		case 3: return 100000;
		case 4: return 1000000;
		}
		return 0;
	}

	private void getTime()
	{
		currentDate = DateTime.Now;
		long aux;
		// A missing or unparsable key leaves aux at 0, which FromBinary reads as tick zero, so the
		// elapsed span becomes very large.
		long.TryParse( PlayerPrefs.GetString("Time"), out aux );
		DateTime oldDate = DateTime.FromBinary( aux );

		TimeSpan difference = currentDate.Subtract( oldDate );
		Globals.difSeconds = difference.TotalSeconds;
		double primeDifferenceTime = Globals.timeAdd - difference.TotalSeconds;

		// Offline income is credited only once the first stand is owned.
		if( Globals.cantidadinStand[0] > 0 ){

			// timeAdd counts down by the time spent away and stops at zero.
			if( primeDifferenceTime > 0 ){ Globals.timeAdd = primeDifferenceTime; }
			else{ Globals.timeAdd = 0; }

			double [] autoGains = new double[5];
			double auxPorcentaje = 1f, baseGain;
			double [] indiceVariable = new double[5];
			double [] acumuladorDif = new double[2];


			for( int i = 0; i < 5; i++ ){
				auxPorcentaje = 1f;
				// Example: bonuses of 10 and 20 in a stand's five slots give a multiplier of 1.3.
				for( int x = 0; x < 5; x++ ) { auxPorcentaje += Globals.porcentajeGanancia[ i * 5 + x ] / 100; }

				baseGain = basePrice(i);

				// Sums x * 0.005 / (ln count + 1) over x = 0 to count. Example: stand 0 with count
				// 1, no stars, no bonuses and ganancia 1 gives 1 * 0.005 / 1 * 50 = 0.25. A count
				// of 0 adds nothing because its only term has x = 0.
				for( int x = 0; x <= Globals.cantidadinStand[i]; x++ ){
					autoGains[i] += x * 0.005f / ( Mathf.Log((float)Globals.cantidadinStand[i]) + 1f) * (Globals.estrellas + 1) * auxPorcentaje * baseGain * Globals.ganancia; 
				}

				// Starting index is exp(stored index / 2), truncated. Example: stored 2 gives
				// exp(1) = 2.718, so 2.
				if( Globals.indice_cantidadinStand[i] > 0){ indiceVariable[ i ] = (int)Mathf.Exp((float)(Globals.indice_cantidadinStand[i] * 0.5f)); }
			}

			for( int i = 0; i < 5; i++ ){
				// Example: 0.25 per cycle, 2 s cycles and 100 s away gives 50 cycles, so 12.5.
				if( Globals.timeStand[i] > 0 ) { autoGains[i] *= (int)(difference.TotalSeconds/Globals.timeStand[i]); }

				// Moves whole millions into the index so each gain is stored as a value below one
				// million.
				while( autoGains[i]/ 1000000 >= 1){
					autoGains[i] = autoGains[i] / 1000000;
					indiceVariable[i] ++;
				}

				if( autoGains[i] > 0 ) {
					// The same gain goes into the popup total and, through putDinero, into the
					// money and lifetime total.
					acumuladorDif = insertMoneyAcc( autoGains[i], indiceVariable[i], acumuladorDif );
					putDinero( autoGains[i], indiceVariable[i], true );
				}

			}

		//Puesta en el text
			string _text;
			if( acumuladorDif[1] < notacion.Length ) { _text = notacion[(int)acumuladorDif[1]]; }
			else { _text = acumuladorDif[1].ToString() + "thMillion"; }

			// The popup appears only after more than 10 seconds away.
			if( difference.TotalSeconds > 10 ) {
				timeMenu.SetActive(true);
				time_Text.text = '$' + putinText( acumuladorDif[0] );
				Notacion_time_Text.text = _text;
			}

		}
	}

	/// <summary>
	/// TryParse leaves 0 for missing keys, so ganancia, a multiplier, is reset to 1 when it loads
	/// as 0.
	/// </summary>
	private void LoadAll()
	{
		Double.TryParse( PlayerPrefs.GetString("Globals_timeAdd") , out Globals.timeAdd );

		Double.TryParse( PlayerPrefs.GetString("Globals_Dinero"), out Globals.Dinero);
		Double.TryParse( PlayerPrefs.GetString("Globals_indice"), out Globals.indice_Dinero);

		Globals.allDinero = LoadAllArrayDouble( "Globals_allDinero", Globals.allDinero.Length );
		Globals.cantidadinStand = LoadAllArrayDouble( "Globals_cantidadStand", Globals.cantidadinStand.Length );
		Globals.indice_cantidadinStand = LoadAllArrayDouble( "Globals_indice_cantidadStand", Globals.indice_cantidadinStand.Length );

		Globals.estrellas = PlayerPrefs.GetInt("Globals_estrellas");
		Globals.ganancia = PlayerPrefs.GetFloat("Globals_ganancia");
		Globals.audio = PlayerPrefs.GetInt("Globals_audio");

		if( Globals.ganancia  == 0 ) { Globals.ganancia = 1f; }



		//Se Cargan los Globals
		if( PlayerPrefsX.GetFloatArray( "Globals_timeStand" ).Length == 0) for( int i = 0; i < Globals.timeStand.Length; i++ ) { Globals.timeStand[i] = 0f; }
		else Globals.timeStand = PlayerPrefsX.GetFloatArray("Globals_timeStand");

		// With nothing stored, the existing array is zeroed in place; otherwise it is replaced by
		// the stored array, whose length comes from the save.
		if( PlayerPrefsX.GetFloatArray( "Globals_circleFilter" ).Length == 0) for( int i = 0; i < Globals.circleFilter.Length; i++ ) { Globals.circleFilter[i] = 0f; }
		else Globals.circleFilter = PlayerPrefsX.GetFloatArray("Globals_circleFilter");

		if( PlayerPrefsX.GetFloatArray( "Globals_porcetajeGanancia" ).Length == 0 ) for( int i = 0; i < Globals.porcentajeGanancia.Length; i++ ) { Globals.porcentajeGanancia[i] = 0f; }
		else Globals.porcentajeGanancia  = PlayerPrefsX.GetFloatArray("Globals_porcetajeGanancia");

		if( PlayerPrefsX.GetBoolArray ( "Globals_buttonsMapa" ).Length == 0 ) for( int i = 0; i < Globals.buttonsMapa.Length; i++ ) { Globals.buttonsMapa[i] = false; }
		else Globals.buttonsMapa  = PlayerPrefsX.GetBoolArray("Globals_buttonsMapa");

		if( PlayerPrefsX.GetBoolArray( "Globals_circleFilter_Clockside" ).Length == 0){ for( int i = 0; i < Globals.circleFiltre_Clockside.Length; i++ ) { Globals.circleFiltre_Clockside[i] = false; }}
		else Globals.circleFiltre_Clockside = PlayerPrefsX.GetBoolArray("Globals_circleFilter_Clockside");

		if( PlayerPrefsX.GetIntArray( "Niveles_StandUp" ).Length == 0 ) for( int i = 0; i < Globals.nivelesUp.Length; i++ ) { Globals.nivelesUp[i] = 0; }
		else Globals.nivelesUp = PlayerPrefsX.GetIntArray("Niveles_StandUp");
	}

	/// <summary>
	/// Returns an array of the requested length, filled from the start with stored strings; entries
	/// not stored or not parsable stay 0.
	/// </summary>
	private double [] LoadAllArrayDouble( string key, int length )
	{
		string [] allDineroS = PlayerPrefsX.GetStringArray( key );
		double [] auxArray = new double[length];
		if ( allDineroS.Length != 0 ) {

			for ( int i = 0; i < allDineroS.Length; i++) {
				Double.TryParse( allDineroS[i], out auxArray[i]);
			}
		}else{
			for( int i = 0; i < length; i++ ) { auxArray[i] = 0; }
		}
		return auxArray;
	}

	/// <summary>
	/// Doubles go through strings because PlayerPrefs has setters only for int, float and string.
	/// The time is saved in ToBinary form for getTime to read back.
	/// </summary>
	private void SaveAll()
	{
		PlayerPrefs.SetInt	 ( "Globals_estrellas", 		Globals.estrellas );
		PlayerPrefs.SetFloat ( "Globals_ganancia", 			Globals.ganancia );
		PlayerPrefs.SetString( "Globals_Dinero", 			Globals.Dinero.ToString() );
		PlayerPrefs.SetString( "Globals_timeAdd", 			Globals.timeAdd.ToString() );
		PlayerPrefs.SetString( "Globals_indice", 			Globals.indice_Dinero.ToString() );
		PlayerPrefs.SetString( "Time", 						System.DateTime.Now.ToBinary().ToString() );



		PlayerPrefsX.SetIntArray   ( "Niveles_StandUp" , 					Globals.nivelesUp );

		SaveAllArrayDouble( Globals.allDinero, "Globals_allDinero" );
		SaveAllArrayDouble( Globals.cantidadinStand, "Globals_cantidadStand" );
		SaveAllArrayDouble( Globals.indice_cantidadinStand, "Globals_indice_cantidadStand" );

		PlayerPrefsX.SetBoolArray  ( "Globals_buttonsMapa" , 				Globals.buttonsMapa );
		PlayerPrefsX.SetBoolArray  ( "Globals_circleFilter_Clockside" , 	Globals.circleFiltre_Clockside );
		PlayerPrefsX.SetFloatArray ( "Globals_porcetajeGanancia" , 			Globals.porcentajeGanancia );
		PlayerPrefsX.SetFloatArray ( "Globals_timeStand" , 					Globals.timeStand );
		PlayerPrefsX.SetFloatArray ( "Globals_circleFilter" , 				Globals.circleFilter );

		PlayerPrefs.SetInt("Globals_audio", Globals.audio);

		Debug.Log("Saved");
	}

	/// <summary>
	/// Writes each value's ToString form under the given key, in order, so LoadAllArrayDouble can
	/// parse them back.
	/// </summary>
	private void SaveAllArrayDouble( double [] valor, string indiceSave )
	{
		string [] auxDoubleSon = new string[ valor.Length ];

		for( int i = 0; i < valor.Length; i++ ) { auxDoubleSon[i] = valor[i].ToString(); }
		PlayerPrefsX.SetStringArray( indiceSave, auxDoubleSon );
	}

	void Start()
	{
		bool b;
		if ( Globals.audio == 0 ) { b = false; } else{ b = true; }

		GameObject.Find("Script").GetComponent<AudioSource>().mute = b;
		GameObject.Find("FondoAudio").GetComponent<AudioSource>().mute = b;

		// Offline gains are credited before the stars are shown and the purchase sound source is
		// fetched.
		getTime();
		putEstrellas();

		audioS 		 = GetComponent<AudioSource>();

	}

	/// <summary>
	/// Shows the first estrellas star objects; the count must not exceed the array length.
	/// </summary>
	public void putEstrellas()
	{
		for( int i = 0; i < Globals.estrellas ; i++ ){ estrellas[i].SetActive( true ); }
	}

//VERIFICAR TIENE SUFICIENTE EL DINERO.
	public bool getDinero( double valor, double indice, bool compra )
	{
		double auxIndice = Globals.indice_Dinero;
		double auxValorDinero = Globals.Dinero;
		bool returnValue = false;

		if( indice == auxIndice ){

			if( auxIndice > 0 ){
				if( (auxValorDinero - valor) < 0 ){ returnValue = false; }
				else {
					returnValue = true;
					if ( compra ) {
						Globals.Dinero -= valor;
						// Borrows when less than one unit is left. Example: 1.3 at index 1 minus
						// 0.5 leaves 0.8, so Dinero becomes 800000 at index 0.
						if( ( auxValorDinero - valor ) < 1){
							Globals.Dinero *= 1000000;
							Globals.indice_Dinero --;
						}
					}
				}
			}else { if(( auxValorDinero-valor) >= 0){ if( compra ){Globals.Dinero-=valor;} returnValue = true; }else{ returnValue = false; } }

		}else if( indice < auxIndice ){

			// Example: a 500000 price at index 0 against money at index 1 becomes 0.5 before the
			// subtraction.
			for( double i = auxIndice; i > indice; i-- ){ valor = valor / 1000000; }

			if(( auxValorDinero-valor) > 1){ 
				if( compra ){Globals.Dinero -= valor; }
			}else  {
				if( compra ){ 
					Globals.Dinero = ( Globals.Dinero-valor) * 1000000;
					Globals.indice_Dinero -- ;
				}
			}
			returnValue =  true;

		}else {
			// Prices at a higher index than the money held are reported as unaffordable.
			returnValue = false;
		}

		if( compra && returnValue ){
			audioS.PlayOneShot( audioS.clip, 1f );
			DineroinText( Globals.Dinero, Globals.indice_Dinero );
		}

		return returnValue;
	}

	/// <summary>
	/// Uses the same carry rules as insertMoneyAcc on Globals.allDinero. Example: 900000 plus
	/// 300000 gives 1 + 200000 / 1000000 = 1.2, and the index rises by one.
	/// </summary>
	private void putinAllDinero(double valor, double indice) 
	{
		double auxIndice = Globals.allDinero[1];
		double auxValorDinero = Globals.allDinero[0];

		if( indice == auxIndice ){
			if ( auxValorDinero + valor >= 1000000) {
				valor = 1 + (auxValorDinero + valor - 1000000) / (1000000);
				Globals.allDinero[0] = valor;
				Globals.allDinero[1] ++;
			}else{ Globals.allDinero[0] += valor; }
		}else if( indice < auxIndice ){

			for ( double i = auxIndice; i > indice; i-- ) {
				valor /= 1000000;
			}

			Globals.allDinero[0] += valor;

		}else if( indice > auxIndice ){

			double aux = auxValorDinero;

			for ( double i = auxIndice; i < indice; i++ ) {
				aux = aux / 1000000;
			}

			Globals.allDinero[0] = valor + aux;
			Globals.allDinero[1] = indice;
		}
	}

	/// <summary>
	/// With addGanancia the amount is also added to allDinero and the label is refreshed.
	/// </summary>
	public void putDinero(double valor, double indice, bool addGanancia) {

		double auxIndice = Globals.indice_Dinero;
		double auxValorDinero = Globals.Dinero;

		if( addGanancia ){ putinAllDinero( valor, indice ); }

		if( indice == auxIndice ){
			if ( auxValorDinero + valor >= 1000000) {
				// Example: 800000 plus 700000 at the same index gives 1.5 at the next index.
				valor = 1 + (auxValorDinero + valor - 1000000) / (1000000);
				if( addGanancia ) { Globals.Dinero = valor; Globals.indice_Dinero ++; }
			}else{ if( addGanancia ) { Globals.Dinero += valor; } }
		}else if( indice < auxIndice ){

			for ( double i = auxIndice; i > indice; i-- ) {
				valor /= 1000000;
			}

			if( addGanancia ) { Globals.Dinero += valor; }

		}else if( indice > auxIndice ){

			// When the incoming index is higher, the held amount is scaled down to that index,
			// added, and the new index is adopted.
			double aux = auxValorDinero;

			for ( double i = auxIndice; i < indice; i++ ) {
				aux = aux / 1000000;
			}

			Globals.Dinero = valor + aux;
			Globals.indice_Dinero = indice;
		}

		if( addGanancia ){
			DineroinText( Globals.Dinero, Globals.indice_Dinero );
		}

	}

	/// <summary>
	/// Formats the value the same way as putinText and sets the word label from the current money
	/// index.
	/// </summary>
	private void DineroinText( double Gvalor, double Gindice )
	{
		string text = string.Empty;

		if( Gvalor >= 1000 ){
			text = ((int)Gvalor/1000).ToString("#.###") + "," + ((int)Gvalor).ToString("#.###").Substring( ((int)Gvalor).ToString().Length-3 , 3) + "." + ((int)(( Gvalor - (int)Gvalor) * 100)).ToString("00");
		}else{ text = Gvalor.ToString("#.###");}

		// Indexes 0 to 13 use the table; larger ones show the number followed by "thMillion".
		if ( Globals.indice_Dinero <= 13 ) { notacion_text.text = notacion[(int)Globals.indice_Dinero]; }
		else { notacion_text.text = Globals.indice_Dinero.ToString() + "thMillion"; }

		dinero_text.text = '$' + text;
	}

}
