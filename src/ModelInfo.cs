/// <summary>
/// Field-only containers for model and account data. JModelInfo describes one model with version
/// strings, existence flags and paths for the 1k, 4k, AR and HD variants, plus its thumbnail and
/// button titles. JModels wraps an array of them. JLic and JLoginResponse share fields such as
/// edate, product, schoolname and lictype. CModelData carries two flags set by its constructor.
/// </summary>
public class JModelInfo
{
    public string ar_version_no;
    public string hd_version_no;
    public bool model_1k_exists;
    public bool model_4k_exists;
    public bool model_ar_exists;
    public bool model_hd_exists;
    public bool model_free;
    public string model_id;
    public string model_title;
    public string model_path_1k;
    public string model_path_4k;
    public string model_path_ar;
    public string model_path_hd;
    public string model_version_no;
    public string subject;
    public string thumb_path;
    public string btn_hd_title;
    public string btn_lowres_title;
    public string btn_hires_title;
}

public class JModels
{
    public JModelInfo[] models;
}

public class JLic
{
    public string username;
    public string macid;
    public string edate;
    public string system;
    public string product;
    public string actdate;
    public string schoolname;
    public string address;

    public string status;
    public string statuscheckedon;
    public int dayspassed;
    public int lictype;


}

public class JLoginResponse
{
    public string status;
    public string message;
    public string edate;
    public string system;
    public string id;
    public string product;
    public string actdate;
    public string schoolname;
    public string address;
    public int lictype;
}

public class CModelData
{
    public bool isOffline;
    public bool isFree;
 

    public CModelData(bool pIsOffline, bool pIsFree)
    {
        this.isOffline = pIsOffline;
        this.isFree = pIsFree;
 }
}
