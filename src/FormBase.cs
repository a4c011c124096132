/*
 * After the base load handling runs, gives each direct child control a 9-point Segoe UI font.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

class FormBase : System.Windows.Forms.Form
{
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Controls nested inside containers are not visited by this loop.
        foreach (Control s in Controls)
        {
            s.Font = new Font("Segoe UI", 9f);
        }
    }
}
