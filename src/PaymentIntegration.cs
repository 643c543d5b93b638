/*
 * Relays payment events: each Fire method raises one event with the values it is given. When
 * nobody listens, it does nothing, because raising an event with no listeners would throw.
 * Listeners subscribe through eventInterface.
 */
using PaymentService;

/// <summary>
/// The game's payment events: each Fire method raises its event for whoever listens.
/// eventInterface is the one instance the game uses.
/// </summary>
public class PaymentIntegration : PaymentInterface
{
	/// <summary>
	/// Static and created when the type loads, so every caller shares one instance and one set of
	/// listeners.
	/// </summary>
	public static PaymentInterface eventInterface = new PaymentIntegration();

	public event PaymentDelegate PaymentCompleted;
	public event PaymentDelegate PaymentRequest;
	public event PaymentErrorDelegate InternalPaymentError;
	public event PaymentErrorDelegate ExternalPaymentError;
	public event PaymentSuccessDelegate PaymentConfirmed;

	public void FirePaymentRequestEvent(int amount, string item, string eventId, string uid)
	{
		if (PaymentRequest != null)
			PaymentRequest(amount, item, eventId, uid);
	}

	public void FireExternalPaymentErrorEvent(string eventId, string errorMsg)
	{
		if (ExternalPaymentError != null)
			ExternalPaymentError(eventId, errorMsg);
	}

	public void FireInternalPaymentErrorEvent(string eventId, string errorMsg)
	{
		if (InternalPaymentError != null)
			InternalPaymentError(eventId, errorMsg);
	}

	public void FirePaymentCompletedEvent(int amount, string item, string eventId, string uid)
	{
		if (PaymentCompleted != null)
			PaymentCompleted(amount, item, eventId, uid);
	}

	/// <summary>
	/// Confirmation carries only the event id, while a request or a completion also passes amount,
	/// item and uid.
	/// </summary>
	public void FirePaymentConfirmedEvent(string eventId)
	{
		if (PaymentConfirmed != null)
			PaymentConfirmed(eventId);
	}
}
