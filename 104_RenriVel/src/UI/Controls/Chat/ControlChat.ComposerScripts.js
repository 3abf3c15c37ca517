// The chat composer page's script (ControlChat adds it to each composer document): whether a
// plain Enter sends the message, as the control sets it from the send-on-Enter setting.
var sendOnEnter = true;

// Asked by the control on a plain Enter: true when the key sends the typed message.
function canSendOnEnterPress() {
    return sendOnEnter;
}
