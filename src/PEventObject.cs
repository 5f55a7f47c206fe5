/// <summary>
/// Event payloads given to Lantalin.dispatchEvent: PEventObject holds the PEvent identifier, and
/// subclasses add a float or the settings of an effect text.
/// </summary>
public class FloatPEventObject : PEventObject
{
	public float m_float;

	public FloatPEventObject( PEvent _event, float _float )
		: base( _event )
	{
		m_float = _float;
	}
}

public class PEventObject
{
	
	public PEvent m_event;
	
	public PEventObject( PEvent _event )
	{
		m_event = _event;
	}
	
}

public class EffectTextPEventObject : PEventObject
{

	public string message;
	public FontColor fontColor;
	public float fontSize;
	public FAlign xAlign;
	public FAlign yAlign;
	public EffectTextStyle style;
	public int queuePriority;

	/// <summary>
	/// Omitted arguments give silver text at size 0.75, aligned left and top, with the default
	/// style and priority.
	/// </summary>
	public EffectTextPEventObject( PEvent _event, string _message, FontColor _fontColor = FontColor.Silver, float _fontSize = 0.75f, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP, EffectTextStyle _style = EffectTextStyle.Default, int _queuePriority = Constants.EFFECT_PRIORITY_DEFAULT )
		: base( _event )
	{
		message = _message;
		fontColor = _fontColor;
		fontSize = _fontSize;
		xAlign = _xAlign;
		yAlign = _yAlign;
		style = _style;
		queuePriority = _queuePriority;
	}

}
