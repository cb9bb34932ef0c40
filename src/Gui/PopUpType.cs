namespace MiviLor.Gui
{
  /// <summary>
  /// Enumeração que define que popUp está sendo exibido em um determinado momento.
  /// </summary>
  public enum PopUpType
  {
    /// <summary>
    /// PopUp mais perfil.
    /// </summary>
    IncomingCall,
    /// <summary>
    /// PopUp de chamada saindo.
    /// </summary>
    Calling,
    /// <summary>
    /// PopUp de conversação.
    /// </summary>
    Talking,
    /// <summary>
    /// PopUp de recepção de mensagem.
    /// </summary>
    MessageReceived,
    /// <summary>
    /// PopUp with selection of the numbers operation data.
    /// </summary>
    NumberOperation,
    /// <summary>
    /// PopUp with sms asking contact close.
    /// </summary>
    Close
  }
}
