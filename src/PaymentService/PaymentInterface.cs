/*
 * A payment contract pairs each event with a Fire method that raises it, so callers can request,
 * complete, confirm or report payments through the interface alone. The error events carry an
 * event id and a message; the others carry an amount, item, event id and uid, or just the event
 * id.
 */
namespace PaymentService
{
    public delegate void PaymentDelegate(int amount, string item, string eventId, string uid);

    public delegate void PaymentErrorDelegate(string eventId, string errorMsg);

    public delegate void PaymentSuccessDelegate(string eventId);

    public interface PaymentInterface
    {
        event PaymentDelegate PaymentCompleted;
        event PaymentDelegate PaymentRequest;
        event PaymentErrorDelegate InternalPaymentError;
        event PaymentErrorDelegate ExternalPaymentError;
        event PaymentSuccessDelegate PaymentConfirmed;

        void FirePaymentRequestEvent(int amount, string item, string eventId, string uid);
        void FireExternalPaymentErrorEvent(string eventId, string errorMsg);
        void FireInternalPaymentErrorEvent(string eventId, string errorMsg);
        void FirePaymentCompletedEvent(int amount, string item, string eventId, string uid);
        void FirePaymentConfirmedEvent(string eventId);
    }
}
